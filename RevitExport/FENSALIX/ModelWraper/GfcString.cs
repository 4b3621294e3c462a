/*
 * String wrapper, with no Description attribute, that compares through ComparerUtils.IsEquals on
 * its get methods and copies through CloneUtils.
 */
using System;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    public class GfcString : NGfc2String, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcString right = obj as GfcString;
            if (right == null)
            {
                return false;
            }
            return ComparerUtils.IsEquals(this, right);
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
