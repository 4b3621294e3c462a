/*
 * Wraps NGfc2FaceEave with a Description label, a CloneUtils-based Clone, and an Equals over five
 * properties instead of identity.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("挑檐(面式)")]
    public class GfcFaceEave: NGfc2FaceEave, ICloneable
    {
        #region =====IEqualityComparer泛型接口成员=====
        /// <summary>
        /// 判断2个挑檐(面式)是否相等
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // A null argument and any object that is not a GfcFaceEave both fail the as cast and
            // return false.
            GfcFaceEave target = obj as GfcFaceEave;
            if (target == null)
            {
                return false;
            }
            //名称相等性判断
            if (this.getName() == target.getName()
                && this.getConcGrade() == target.getConcGrade()
                && this.getConcType() == target.getConcType()
                && this.getThickness().Equals(target.getThickness())
                && this.getOriginalMaterial() == target.getOriginalMaterial())
            {
                // Name, concrete grade, concrete type and original material match by ==, thickness
                // by Equals with no tolerance; material is not part of the test.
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
