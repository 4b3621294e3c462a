/*
 * Wraps NGfc2LineParapet with a Description label, a CloneUtils-based Clone, and an Equals over
 * five properties instead of identity.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("栏板(线式)")]
    public class GfcLineParapet : NGfc2LineParapet, ICloneable
    {
        #region =====实现泛型接口IEqualityComparer=====
        /// <summary>
        /// 判断2个线式栏板实例是否相等
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // A null argument and any object that is not a GfcLineParapet both fail the as cast
            // and return false.
            GfcLineParapet target = obj as GfcLineParapet;
            if (target == null)
            {
                return false;
            }
            //名称相等性判断
            if (this.getName() == target.getName() 
                && this.getSection() == target.getSection()
                && this.getConcType() == target.getConcType() 
                && this.getConcGrade() == target.getConcGrade()
                && this.getOriginalMaterial() == target.getOriginalMaterial())
            {
                // Name, section, concrete type, concrete grade and original material must all
                // match by ==; no numeric tolerance is involved.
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
