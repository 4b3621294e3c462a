/*
 * Section wrapper whose Equals compares hash codes and whose Clone copies through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("异形截面")]
    public class GfcAbnormitySection : NGfc2AbnormitySection, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcAbnormitySection xxx = obj as GfcAbnormitySection;
            if (xxx == null)
            {
                return false;
            }
            // Two sections match when their GetHashCode values match. Since GetHashCode is not
            // overridden in this class, the base class's result decides.
            return this.GetHashCode() == xxx.GetHashCode();
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
