/*
 * Dormer wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
	[Description("老虎窗(异形体)")]
    public class GfcDormer : NGfc2Dormer, ICloneable
    {
		public object Clone()
        {
            return CloneUtils.Clone(this);
        }
	}
}
