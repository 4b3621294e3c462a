/*
 * Wraps NGfc2SectionSump with a Description label, a CloneUtils-based Clone, and an Equals over
 * five properties instead of identity.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("集水坑(截面式)")]
    public class GfcSectionSump : NGfc2SectionSump, ICloneable
    {
        #region =====实现IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个集水坑(截面式)实例是否相等
        /// </summary>
        /// <param name="obj">目标比较对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // Every test is nested under a successful as cast; a null argument or another type
            // falls through to the final false.
            GfcSectionSump target = obj as GfcSectionSump;
            if (target != null)
            {
                if (this.getName() == target.getName()
                        && this.getMaterial() == target.getMaterial()
                        && this.getSection() == target.getSection())
                {
                    // Concrete grade is compared with Equals and concrete type with ==, only after
                    // name, material and section have matched.
                    if (this.getConcGrade().Equals(target.getConcGrade())
                        && this.getConcType() == target.getConcType())
                    { 
                        return true;
                    }
                }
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
