/*
 * Wall wrapper compared by name, material, thickness and inner/outer flag, and copied through
 * CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("砌体墙(常规截面)")]
    public class GfcBrickNormalWall : NGfc2BrickNormalWall, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcBrickNormalWall xxx = obj as GfcBrickNormalWall;
            if (xxx == null)
            {
                return false;
            }
            // Thickness counts as equal within 0.001, so 240.0 and 240.0005 match while 240.0 and
            // 240.002 do not. Name, material and flag must match under ==.
            if (this.getName() == xxx.getName()
                && this.getMaterial() == xxx.getMaterial()
                && Math.Abs(this.getThickness() - xxx.getThickness()) < 0.001
                && this.getInnerOuterFlag() == xxx.getInnerOuterFlag())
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
