/*
 * Circle section wrapper compared only by radius and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("圆形截面")]
    public class GfcCircleSection : NGfc2CircleSection, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcCircleSection xxx = obj as GfcCircleSection;
            if (xxx == null)
            {
                return false;
            }

            // The radius is compared through MathUtil.IsAlmostEqual with a tolerance of 1e-06, so
            // tiny differences between radii do not count.
            return MathUtil.IsAlmostEqual(this.getRadius(), xxx.getRadius(), 1e-06);
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
