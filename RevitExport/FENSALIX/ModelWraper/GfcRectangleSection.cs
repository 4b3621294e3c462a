/*
 * Rectangle section wrapper compared by height and width within a tolerance, and copied through
 * CloneUtils.
 */
using System;
using RevitGeometryUtil;
using braletor.objectbufnet;
using System.ComponentModel;
namespace RevitExport.FENSALIX.ModelWraper
{
	[Description("矩形截面")]
    public class GfcRectangleSection : NGfc2RectangleSection, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcRectangleSection xxx = obj as GfcRectangleSection;
            if (xxx == null)
            {
                return false;
            }

            // Height and width each match within 0.001, so 400 x 200 equals 400.0005 x 199.9995
            // but not 400.002 x 200.
            if (Math.Abs(this.getHeight() - xxx.getHeight()) < 0.001
                && Math.Abs(this.getWidth() - xxx.getWidth()) < 0.001)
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
