/*
 * Wraps NGfc2NormalRoof with a Description label, a CloneUtils-based Clone, and an Equals that
 * compares only the name.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("屋面(常规体)")]
    public class GfcNormalRoof : NGfc2NormalRoof, ICloneable
    {
        #region =====IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个常规体屋面是否相等
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            #region 屋面属性相等性判断
            {
                // A null argument and any object that is not a GfcNormalRoof both fail the as cast
                // and return false.
                GfcNormalRoof target = obj as GfcNormalRoof;
                if (target == null)
                {
                    return false;
                }
                //名称相等性判断
                if (this.getName() != target.getName())
                {
                    return false;
                }
                // Name is the only property tested, so two roofs with the same name compare equal
                // whatever their other values.
                return true;
            }
            #endregion
        }
        #endregion

        #region =====实现标识接口ICloneable=====
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
        #endregion
    }
}
