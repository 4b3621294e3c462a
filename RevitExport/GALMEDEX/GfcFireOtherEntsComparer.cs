/*
 * Decides when two "other" fire entity records are the same. The sub-type must match first; then
 * name, material, class, pipe type and standard must all match. Length, system type and elevation
 * are not compared.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireOtherEntsComparer : IEqualityComparer<NGfc2FireOtherEnts>
        {
            #region IEqualityComparer<NGfc2FireOtherEnts> 成员

            public bool Equals(NGfc2FireOtherEnts left, NGfc2FireOtherEnts right)
            {
                if (left.getType() != right.getType())
                    return false;

                if (left.getName() == right.getName() &&
                    left.getMaterial() == right.getMaterial() &&
                    left.getClass() == right.getClass() &&
                    left.getPipeType() == right.getPipeType() &&
                    left.getStander() == right.getStander()
                    )
                    return true;

                return false;
            }

            /// <summary>
            /// Every record hashes to -1, so the dictionary compares keys with Equals alone.
            /// </summary>
            public int GetHashCode(NGfc2FireOtherEnts obj)
            {
                return -1;
            }

            #endregion
        }
}
