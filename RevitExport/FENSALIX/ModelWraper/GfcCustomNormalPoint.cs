/*
 * Point wrapper compared by name, section and getConcGrade, and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("自定义点")]
    public class GfcCustomNormalPoint : NGfc2CustomNormalPoint, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcCustomNormalPoint xxx = obj as GfcCustomNormalPoint;
            if (xxx == null)
            {
                return false;
            }
            // All three values use ==. A non-wrapper argument was already turned away by the cast
            // above, before any getter runs.
            if (this.getName() == xxx.getName()
                && this.getSection() == xxx.getSection()
                && this.getConcGrade() == xxx.getConcGrade())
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
