/*
 * Link beam wrapper compared on name, material, section and the concrete fields, and copied
 * through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("连梁(线式)")]
    public class GfcLineLinkBeam : NGfc2LineLinkBeam, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcLineLinkBeam right = obj as GfcLineLinkBeam;
            // The null check comes first, so no getter runs on null. getConcGrade uses Equals, and
            // the other four values use ==.
            if (right != null
                && this.getName() == right.getName()
                && this.getMaterial() == right.getMaterial()
                && this.getSection() == right.getSection()
                && this.getConcGrade().Equals(right.getConcGrade())
                && this.getConcType() == right.getConcType())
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
