/*
 * Parametric column base wrapper compared on name, the concrete fields, column base type, four
 * section sizes, height and original material, and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
	[Description("柱墩(参数化)")]
    public class GfcParametricColumnBase : NGfc2ParametricColumnBase, ICloneable
    {
		public override bool Equals(object obj)
        {
            GfcParametricColumnBase xxx = obj as GfcParametricColumnBase;
            if (xxx == null)
            {
                return false;
            }

            // The four section sizes and the height are compared with Equals and no tolerance,
            // unlike the 0.001 margin used by the wall and rectangle wrappers. Name, getConcGrade,
            // getConcType, column base type and original material use ==.
            if (this.getName() == xxx.getName()
                && this.getConcGrade() == xxx.getConcGrade()
                && this.getConcType() == xxx.getConcType()
                && this.getColumnBaseType() == xxx.getColumnBaseType()
                && this.getSectionHeight1().Equals(xxx.getSectionHeight1())
                && this.getSectionHeight2().Equals(xxx.getSectionHeight2())
                && this.getSectionWidth1().Equals(xxx.getSectionWidth1())
                && this.getSectionWidth2().Equals(xxx.getSectionWidth2())
                && this.getHeight().Equals(xxx.getHeight())
                && this.getOriginalMaterial() == xxx.getOriginalMaterial())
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
