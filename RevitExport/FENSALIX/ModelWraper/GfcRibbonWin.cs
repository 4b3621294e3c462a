/*
 * Ribbon window wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("带形窗(异形体)")]
	public class GfcRibbonWin: NGfc2RibbonWin, ICloneable
    {
		public object Clone()
        {
            return CloneUtils.Clone(this);
        }

	}
}
