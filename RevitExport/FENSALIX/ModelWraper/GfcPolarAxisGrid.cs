/*
 * Polar grid wrapper that compares through ComparerUtils.IsEquals and copies through CloneUtils.
 */
using System;
using RevitGeometryUtil;
using braletor.objectbufnet;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("圆弧轴网")]
    public class GfcPolarAxisGrid : NGfc2PolarAxisGrid, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcPolarAxisGrid right = obj as GfcPolarAxisGrid;
            if (right == null)
            {
                return false;
            }
            // Every parameterless get method, except those ending in Ptr and getEntity, must
            // agree.
            return ComparerUtils.IsEquals(this, right);
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
