/*
 * Wraps NGfc2FaceFootStep with a Description label, a CloneUtils-based Clone, and an Equals over
 * five properties instead of identity.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("台阶(面式)")]
    public class GfcFaceFootStep : NGfc2FaceFootStep, ICloneable
    {
        #region =====IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个台阶(面式)是否相等
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // A null argument and any object that is not a GfcFaceFootStep both fail the as cast
            // and return false.
            GfcFaceFootStep target = obj as GfcFaceFootStep;
            if (target == null)
            {
                return false;
            }
            //名称相等性判断
            if (this.getName() == target.getName()
                && this.getConcGrade() == target.getConcGrade()
                && this.getHeight().Equals(target.getHeight())
                && this.getMaterial() == target.getMaterial()
                && this.getOriginalMaterial() == target.getOriginalMaterial())
            {
                // Height takes the place of thickness and is compared by Equals with no tolerance;
                // concrete type is not compared, but material is.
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
