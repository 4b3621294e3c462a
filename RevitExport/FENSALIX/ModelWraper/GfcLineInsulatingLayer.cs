/*
 * Wraps NGfc2LineInsulatingLayer with a Description label, a CloneUtils-based Clone, and an Equals
 * over four properties, one of them with a tolerance.
 */
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("保温层(线式)")]
    public class GfcLineInsulatingLayer : NGfc2LineInsulatingLayer, ICloneable
    {
        #region =====实现泛型接口IEqualityComparer=====
        /// <summary>
        /// 判断2个线式保温层是否相等
        /// </summary>
        /// <param name="obj">比较对象</param>
        /// <returns>布尔值</returns>
        public override bool Equals(object obj)
        {
            // A null argument and any object that is not a GfcLineInsulatingLayer both fail the as
            // cast and return false.
            GfcLineInsulatingLayer target = obj as GfcLineInsulatingLayer;
            if (target == null)
            {
                return false;
            }
            //名称相等性判断
            if (this.getName() == target.getName()
                && this.getMaterial() == target.getMaterial()
                && Math.Abs(this.getThickness() - target.getThickness()) < 0.001
                && this.getOriginalMaterial() == target.getOriginalMaterial())
            {
                // Thickness counts as equal within 0.001: 240.0 and 240.0005 match, 240.0 and
                // 240.002 do not; name, material and original material must match by ==.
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
