/*
 * Two-point axis wrapper that compares through ComparerUtils.IsEquals and copies through
 * CloneUtils.
 */
using System;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [System.ComponentModel.Description("两点辅轴")]
    public class GfcTwoPointAssitAxis : NGfc2TwoPointAssitAxis, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcTwoPointAssitAxis right = obj as GfcTwoPointAssitAxis;
            if (right == null)
            {
                return false;
            }
            // All plain get methods must agree, so any differing point makes the axes unequal.
            return ComparerUtils.IsEquals(this, right);
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
