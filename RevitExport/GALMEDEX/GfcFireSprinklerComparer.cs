/*
 * Counts two fire sprinkler records as equal when name, class and standard all match. No other
 * field is compared, and every record gets the same hash, so Equals alone decides each dictionary
 * lookup.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireSprinklerComparer : IEqualityComparer<NGfc2FireSprinkler>
        {
          

            #region IEqualityComparer<NGfc2FireSprinkler> 成员

            public bool Equals(NGfc2FireSprinkler left, NGfc2FireSprinkler right)
            {
                if (left.getName() == right.getName()&&
                                   left.getClass() == right.getClass() &&
                                   left.getStander() == right.getStander()
                                   )
                    return true;

                return false;
            }

            /// <summary>
            /// The constant -1 puts all keys together, so the dictionary finds them with Equals.
            /// </summary>
            public int GetHashCode(NGfc2FireSprinkler obj)
            {
                return -1;
            }

            #endregion
        }
}
