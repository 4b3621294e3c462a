/*
 * Point foundation wrapper compared by its unit IDs, in any order, and by name, and copied through
 * CloneUtils.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using RevitGeometryUtil;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX.ModelWraper
{
    [Description("独立基础(点式)")]
    public class GfcPointIsolatedFD : NGfc2PointIsolatedFD, ICloneable
    {
        public override bool Equals(object obj)
        {
            GfcPointIsolatedFD right = obj as GfcPointIsolatedFD;
            if (right == null)
            {
                return false;
            }
            // Unit IDs are compared as a multiset. Each of right's units removes one matching copy
            // from this side's list, so [3,3,5] equals [5,3,3] but not [3,5,5]; in the last case
            // the second 5 is no longer in the list.
            List<int> units = new List<int>();
            for (int i = 0; i < this.getUnitsCount(); i++)
            {
                units.Add(this.getUnits(i));
            }
            for (int i = 0; i < right.getUnitsCount(); i++)
            {
                int unit = right.getUnits(i);
                if (!units.Contains(unit))
                {
                    return false;
                }
                units.Remove(unit);
            }
            // Units left over mean this side has more entries than right.
            if (units.Count != 0)
            {
                return false;
            }
            return this.getName() == right.getName();
        }
        public object Clone()
        {
            return CloneUtils.Clone(this);
        }
    }
}
