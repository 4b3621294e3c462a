/*
 * Two-dimensional point wrapper compared by exact X and Y, and copied through CloneUtils.
 */
using RevitGeometryUtil;
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("二维点")]
    public class GfcVector2d : NGfc2Vector2d, ICloneable
    {
		public override bool Equals(object obj)
        {
            GfcVector2d xxx = obj as GfcVector2d;
            if (xxx == null)
            {
                return false;
            }
            // X and Y are compared with exact ==, so 1.0 and 1.0000001 are different points.
            if (xxx.getX() == this.getX() &&  xxx.getY() == this.getY())
            {
                return true;
            }
            return false;
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
