/*
 * Isolated foundation unit wrapper compared on name, the concrete, mortar and material fields,
 * bottom elevation and params, and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("独立基础单元(参数化式)")]
    public class GfcParametricIsolatedFDUnit : NGfc2ParametricIsolatedFDUnit, ICloneable
    {
		public override bool Equals(object obj)
        {
            GfcParametricIsolatedFDUnit xxx = obj as GfcParametricIsolatedFDUnit;
            if (xxx == null)
            {
                return false;
            }

            // Bottom elevation counts as equal when MathUtil.CompareValue returns 0, so whatever
            // tolerance that method applies decides. Every other value, params included, must be
            // equal under ==.
            if (this.getName() == xxx.getName() 
                && this.getConcGrade() == xxx.getConcGrade()
                && this.getConcType() == xxx.getConcType() 
                && this.getMortarGrade() == xxx.getMortarGrade() 
                && this.getMortarType() == xxx.getMortarType()
                && this.getMaterial() == xxx.getMaterial() 
                && MathUtil.CompareValue(this.getBottomElev(), xxx.getBottomElev()) == 0
                && this.getParams() == xxx.getParams())
            {
                return true;
            }
            return false;
        }

        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
