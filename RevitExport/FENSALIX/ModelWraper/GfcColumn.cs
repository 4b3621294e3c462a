/*
 * Column wrapper that adds only Clone, which copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("柱(异形体)")]
    public class GfcColumn : NGfc2Column, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
