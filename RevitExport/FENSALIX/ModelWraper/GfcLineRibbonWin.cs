/*
 * Ribbon window wrapper compared by name and frame thickness, and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("带形窗(线式)")]
    public class GfcLineRibbonWin : NGfc2LineRibbonWin, ICloneable
    {
        public override bool Equals(object obj)
        {
            var right = obj as GfcLineRibbonWin;
            if (right == null)
            {
                return false;
            }
            // Frame thickness within 0.001 counts as equal, so 80.0 and 80.0004 match. The name
            // must match exactly.
            return getName() == right.getName() &&
                Math.Abs(getFrameThickness() - right.getFrameThickness()) < 0.001;
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
