/*
 * Axis wrapper that compares through ComparerUtils.IsEquals on its get methods and copies itself
 * through CloneUtils.
 */
using System;
using RevitGeometryUtil;
using braletor.objectbufnet;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("辅轴")]
    public class GfcAssitAxis : NGfc2AssitAxis, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcAssitAxis right = obj as GfcAssitAxis;
            // Anything that is not a GfcAssitAxis, null included, is unequal.
            if (right == null)
            {
                return false;
            }
            return ComparerUtils.IsEquals(this, right);
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
