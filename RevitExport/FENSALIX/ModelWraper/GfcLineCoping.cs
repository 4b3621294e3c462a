/*
 * Coping wrapper compared on name, material, section, and the concrete and mortar fields, and
 * copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("压顶(线式)")]
    public class GfcLineCoping : NGfc2LineCoping, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcLineCoping right = obj as GfcLineCoping;
            // The null check leads the && chain, so the getters run only on a non-null right. The
            // two grade values are compared with Equals, while name, material, section and both
            // type values use ==.
            if (right != null
                && this.getName() == right.getName()
                && this.getMaterial() == right.getMaterial()
                && this.getSection() == right.getSection()
                && this.getConcGrade().Equals(right.getConcGrade())
                && this.getConcType() == right.getConcType()
                && this.getMortarGrade().Equals(right.getMortarGrade())
                && this.getMortarType() == right.getMortarType())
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
