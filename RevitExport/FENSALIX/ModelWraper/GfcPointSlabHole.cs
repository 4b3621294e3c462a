/*
 * Slab hole wrapper compared by name and section, and copied through CloneUtils.
 */
using RevitGeometryUtil;
using System;
using System.ComponentModel;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("板洞(点式)")]
    public class GfcPointSlabHole : NGfc2PointSlabHole, ICloneable
    {
		public override bool Equals(object obj)
        {
            GfcPointSlabHole xxx = obj as GfcPointSlabHole;
            if (xxx == null)
            {
                return false;
            }
            // Only name and section take part, and both are compared with ==.
            return this.getName() == xxx.getName() && this.getSection() == xxx.getSection();
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
