/*
 * Ceiling wrapper that treats two ceilings as equal when their names are equal, and copies through
 * CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("天棚")]
    public class GfcCeiling : NGfc2Ceiling, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcCeiling right = obj as GfcCeiling;
            if (right == null)
            {
                return false;
            }
            // No other property takes part, so ceilings with the same name but different data
            // compare equal.
            return this.getName() == right.getName();
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
