/*
 * Brick wall wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("砌体墙(异形体)")]
    public class GfcBrickWall : NGfc2BrickWall, ICloneable
    {
		public object Clone()
        {
            return CloneUtils.Clone(this);
        }
	}
}
