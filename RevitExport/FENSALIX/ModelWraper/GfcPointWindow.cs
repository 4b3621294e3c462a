/*
 * Window wrapper compared by name and section, and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("窗(点式)")]
    public class GfcPointWindow : NGfc2PointWindow, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcPointWindow right = obj as GfcPointWindow;
            if (right == null)
            {
                return false;
            }
            // Two windows with equal name and section under == are equal, whatever their other
            // data.
            return this.getName() == right.getName() && this.getSection() == right.getSection();
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
