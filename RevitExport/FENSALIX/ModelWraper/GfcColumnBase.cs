/*
 * Column base wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
	[Description("柱墩(异形体)")]
    public class GfcColumnBase : NGfc2ColumnBase, ICloneable
    {
		public object Clone()
        {
            return CloneUtils.Clone(this);
        }
	}
}
