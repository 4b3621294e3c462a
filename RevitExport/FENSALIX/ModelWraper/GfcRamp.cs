/*
 * Ramp wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
	[Description("坡道(异形体)")]
    public class GfcRamp : NGfc2Ramp, ICloneable
    {
		public object Clone()
        {
            return CloneUtils.Clone(this);
        }
	}
}
