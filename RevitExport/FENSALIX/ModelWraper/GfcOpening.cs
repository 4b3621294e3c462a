/*
 * Opening wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("墙洞(异形体)")]
    public class GfcOpening : NGfc2Opening, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
