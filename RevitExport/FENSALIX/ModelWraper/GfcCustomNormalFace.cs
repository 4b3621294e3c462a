/*
 * Face wrapper compared by name, thickness and getConcGrade, and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("自定义面")]
    public class GfcCustomNormalFace : NGfc2CustomNormalFace, ICloneable
    {
		public override bool Equals(object obj)
        {
            // The cast targets the base NGfc2CustomNormalFace, so any object of that type can
            // compare equal, not only this wrapper.
            NGfc2CustomNormalFace xxx = obj as NGfc2CustomNormalFace;
            if (xxx == null)
            {
                return false;
            }

            // Thickness within 0.001 counts as equal, so 120.0 matches 120.0008. Name and
            // getConcGrade must match under ==.
            if (xxx.getName() == this.getName()
                && Math.Abs(xxx.getThickness() - this.getThickness()) < 0.001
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
