/*
 * Wraps NGfc2SectionPileCapUnit with a Description label, a CloneUtils-based Clone, and an Equals
 * that checks nine properties in turn and returns false at the first mismatch.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("桩承台单元(截面式)")]
    public class GfcSectionPileCapUnit : NGfc2SectionPileCapUnit, ICloneable
    {
        #region =====IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个桩承台单元(截面式)是否相等
        /// </summary>
        /// <param name="obj">比较目标对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // A null argument and any object that is not a GfcSectionPileCapUnit both fail the as
            // cast and return false.
            GfcSectionPileCapUnit target = obj as GfcSectionPileCapUnit;
            if (target == null)
            {
                return false;
            }
            // Name is tested first, then concrete grade and type, mortar grade and type, and
            // material, all by !=.
            if (getName() != target.getName())
            {
                return false;
            }
            // 混凝土强度
            if (this.getConcGrade()!= target.getConcGrade()) {
                return false;
            }

            // 混凝土类型
            if (this.getConcType() != target.getConcType()) {
                return false;
            }

            // 砂浆强度
            if (this.getMortarGrade() != target.getMortarGrade()) {
                return false;
            }

            // 砂浆类型
            if (this.getMortarType() != target.getMortarType()) {
                return false;
            }

            // 材料类型
            if (this.getMaterial() != target.getMaterial()) {
                return false;
            }
            // 底标高
            if (MathUtil.CompareValue(this.getBottomElev(), target.getBottomElev()) != 0) {
                // Bottom elevation, like height below, is compared through MathUtil.CompareValue,
                // and any nonzero result counts as a mismatch.
                return false;
            }
            //截面
            if (this.getSection() != target.getSection()) {
                // Section is compared by != between the two CompareValue checks.
                return false;
            }
            //高度
            if (MathUtil.CompareValue(this.getHeight(), target.getHeight()) != 0) {
                return false;
            }

            // Reached only when all nine checks pass.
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
