/*
 * Serializable point column wrapper compared on six getter values and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Serializable]
    [Description("柱(点式)")]
    public class GfcPointColumn : NGfc2PointColumn, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcPointColumn right = obj as GfcPointColumn;
            if (right == null)
            {
                return false;
            }
            // Name, getConcGrade, getConcType, getNodeHoopBar, section and column type each must
            // match under ==, and all other data is ignored.
            return this.getName() == right.getName()
                && this.getConcGrade() == right.getConcGrade()
                && this.getConcType() == right.getConcType()
                && this.getNodeHoopBar() == right.getNodeHoopBar()
                && this.getSection() == right.getSection()
                && this.getColumnType() == right.getColumnType();
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
