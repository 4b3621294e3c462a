/*
 * Treats two hydrant records as the same when name, class, self height and standard all match.
 * Elevation, system type and owner ID are ignored, so hydrants at different heights share one
 * written record.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireHydrantComparer : IEqualityComparer<NGfc2FireHydrant>
        {
            #region IEqualityComparer<NGfc2FireHydrant> 成员

            public bool Equals(NGfc2FireHydrant  left, NGfc2FireHydrant right)
            {

                if (left.getName() == right.getName() &&
                   left.getClass() == right.getClass() &&
                   left.getSelfHeight() == right.getSelfHeight() &&
                   left.getStander() == right.getStander()
                    )
                    return true;

                return false;
            }

            /// <summary>
            /// A constant hash puts all keys together, leaving Equals to decide every lookup.
            /// </summary>
            public int GetHashCode(NGfc2FireHydrant obj)
            {
                return -1;
            }

            #endregion
        }
}
