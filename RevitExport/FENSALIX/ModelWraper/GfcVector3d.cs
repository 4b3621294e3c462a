/*
 * Three-dimensional point wrapper compared by exact X, Y and Z, and copied through CloneUtils.
 */
using braletor.objectbufnet;
using RevitGeometryUtil;
using System;
using System.ComponentModel;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("三维点")]
    public class GfcVector3d : NGfc2Vector3d, ICloneable
    {
		public override bool Equals(object obj)
        {
            GfcVector3d xxx = obj as GfcVector3d;
            if (xxx == null)
            {
                return false;
            }
            // All three coordinates use exact ==, with no tolerance, so any difference in any one
            // of them makes the points unequal.
            if (xxx.getX() == this.getX() 
                && xxx.getY() == this.getY() 
                && xxx.getZ() == this.getZ())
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
