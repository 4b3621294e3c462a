/*
 * Line wrapper compared by name, section and getConcGrade, and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("自定义线")]
    public class GfcCustomNormalLine : NGfc2CustomNormalLine, ICloneable
    {
		public override bool Equals(object obj)
        {
            GfcCustomNormalLine xxx = obj as GfcCustomNormalLine;
            if (xxx == null)
            {
                return false;
            }
            // All three values are compared with ==, and none of them has a tolerance, so any
            // difference makes the lines unequal.
            if (xxx.getName() == this.getName()
                && xxx.getSection() == this.getSection()
                && xxx.getConcGrade() == this.getConcGrade())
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
