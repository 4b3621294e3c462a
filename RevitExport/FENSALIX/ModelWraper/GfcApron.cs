/*
 * Apron wrapper that adds only Clone, which makes a reflection copy through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("散水(异形体)")]
    public class GfcApron : NGfc2Apron, ICloneable
    {
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
