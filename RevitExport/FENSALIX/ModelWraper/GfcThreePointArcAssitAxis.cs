/*
 * Three-point axis wrapper that compares through ComparerUtils.IsEquals and copies through
 * CloneUtils.
 */
using System;
using RevitGeometryUtil;
using braletor.objectbufnet;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("三点辅轴")]
    public class GfcThreePointArcAssitAxis : NGfc2ThreePointArcAssitAxis, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcThreePointArcAssitAxis right = obj as GfcThreePointArcAssitAxis;
            if (right == null)
            {
                return false;
            }
            // Every parameterless get method, except those ending in Ptr and getEntity, must
            // return equal values.
            return ComparerUtils.IsEquals(this, right);
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
