/*
 * Wraps NGfc2LineEave with a Description label, a CloneUtils-based Clone, and an Equals over five
 * properties instead of identity.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("挑檐(线式)")]
    public class GfcLineEave : NGfc2LineEave, ICloneable
    {
        #region =====IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个线式挑檐实例是否相等
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // A null argument and any object that is not a GfcLineEave both fail the as cast and
            // return false.
            GfcLineEave target = obj as GfcLineEave;
            if (target == null)
            {
                return false;
            }
            //名称相等性判断
            if (this.getName() == target.getName() 
                && this.getConcGrade() == target.getConcGrade()
                && this.getConcType() == target.getConcType()
                && this.getSection() == target.getSection()
                && this.getOriginalMaterial() == target.getOriginalMaterial())
            {
                // Section is compared by == like the four other properties; no thickness or other
                // numeric value takes part in the test.
                return true;
            }
            return false;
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
