/*
 * Wrapper for build parameters, compared by ID and params and copied through CloneUtils.
 */
using System;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("参数化基础参数")]
    public class GfcBuildParams : NGfc2BuildParams, ICloneable
    {
		public override bool Equals(object obj)
        {
            GfcBuildParams xxx = obj as GfcBuildParams;
            if (xxx == null)
            {
                return false;
            }
            // Both getID and getParams must be equal under ==, and no other data takes part.
            return this.getID() == xxx.getID()
                && this.getParams() == xxx.getParams();
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
