/*
 * Counts two fire protection device records as equal when name, class and standard all match.
 * System type and elevation are ignored, and every record hashes to the same value.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireProtectionComparer : IEqualityComparer<NGfc2FireProtection>
        {

            public bool Equals(NGfc2FireProtection left, NGfc2FireProtection right)
            {
                if (left.getName() == right.getName()&&
                                    left.getClass() == right.getClass() &&
                                    left.getStander() == right.getStander()
                                    )
                    return true;

                return false;
            }

            /// <summary>
            /// A constant hash means all lookups fall through to Equals.
            /// </summary>
            public int GetHashCode(NGfc2FireProtection obj)
            {
                return -1;
            }

        }
}
