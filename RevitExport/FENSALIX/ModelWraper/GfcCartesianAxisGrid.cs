/*
 * Grid wrapper that compares through ComparerUtils.IsEquals and copies through CloneUtils.
 */
using System;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [System.ComponentModel.Description("直线轴网")]
    public class GfcCartesianAxisGrid : NGfc2CartesianAxisGrid, ICloneable
	{
        public override bool Equals(object obj)
        {
            GfcCartesianAxisGrid right = obj as GfcCartesianAxisGrid;
            if (right == null)
            {
                return false;
            }
            // Every parameterless get method, except those ending in Ptr and getEntity, must
            // return equal values on both sides.
            return ComparerUtils.IsEquals(this, right);
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
	}
}
