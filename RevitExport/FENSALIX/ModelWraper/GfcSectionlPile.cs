/*
 * Wraps NGfc2SectionlPile with a Description label, a CloneUtils-based Clone, and an Equals that
 * compares four properties with early returns.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("桩(截面式)")]
    public class GfcSectionlPile : NGfc2SectionlPile, ICloneable
    {
        #region =====IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个桩(截面式)是否相等
        /// </summary>
        /// <param name="obj">比较目标对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // A null argument and any object that is not a GfcSectionlPile both fail the as cast
            // and return false.
            GfcSectionlPile target = obj as GfcSectionlPile;
            if (target == null)
            {
                return false;
            }
            // Name, concrete grade, concrete type and section are tested in that order by !=, and
            // the first difference returns false.
            if (getName() != target.getName())
            {
                return false;
            }
            // 混凝土强度
            if (this.getConcGrade() != target.getConcGrade())
            {
                return false;
            }

            // 混凝土类型
            if (this.getConcType() != target.getConcType())
            {
                return false;
            }
            
            //截面
            if (this.getSection() != target.getSection())
            {
                return false;
            }

            // Only these four properties decide equality; any other value of the pile is ignored.
            return true;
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
