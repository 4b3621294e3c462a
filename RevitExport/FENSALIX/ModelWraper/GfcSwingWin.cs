/*
 * Window wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("飘窗(异形体)")]
    public class GfcSwingWin : NGfc2SwingWin, ICloneable
    {
		public object Clone()
        {
            return CloneUtils.Clone(this);
        }
	}
}
