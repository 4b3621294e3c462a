/*
 * Pile wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("桩(异形体)")]
    public class GfcPile : NGfc2Pile, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
