/*
 * Wraps NGfc2CustomPoint with a Description label, a Clone that delegates to CloneUtils.Clone, and
 * an Equals override.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("自定义点(异形体)")]
    public class GfcCustomPoint : NGfc2CustomPoint, ICloneable
    {
        #region =====IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个自定义点(异形体)是否相等
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // Defers wholly to the base class, so two custom points are equal exactly when
            // NGfc2CustomPoint says they are.
            return base.Equals(obj);
        }
        #endregion

        #region =====ICloneable接口成员实现=====
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
        #endregion
    }
}
