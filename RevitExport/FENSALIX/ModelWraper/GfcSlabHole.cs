/*
 * Slab hole wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("板洞(异形体)")]
    public class GfcSlabHole : NGfc2SlabHole, ICloneable
    {
		public object Clone()
        {
            return CloneUtils.Clone(this);
        }

	}
}
