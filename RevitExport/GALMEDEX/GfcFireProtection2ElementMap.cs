/*
 * Writes each distinct fire protection device record once and returns its index. Equality follows
 * GfcFireProtectionComparer, and the static dictionary keeps indices across calls until Clear
 * empties it.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireProtection2ElementMap
        {
            static GfcFireProtectionComparer gfcFireProtectionComparer = new GfcFireProtectionComparer();

            static Dictionary<NGfc2FireProtection , int> dicFireProtection2Index = new Dictionary<NGfc2FireProtection , int>(gfcFireProtectionComparer);

            /// <summary>
            /// Returns -1 for any entity that is not a fire protection device.
            /// </summary>
            public static int FindEdoElement(NGfc2Entity entity)
            {
                if (!(entity is NGfc2FireProtection))
                    return -1;

                NGfc2FireProtection gfcFireProtection = entity as NGfc2FireProtection;

                // A match returns the index stored for the first equal device, and no second copy
                // is written.
                if (dicFireProtection2Index.ContainsKey(gfcFireProtection))
                    return dicFireProtection2Index[gfcFireProtection];

                // Unmatched devices are written here, and the returned index is stored under this
                // record.
                int ret = RevitWriter.WriteEntity(gfcFireProtection);
                dicFireProtection2Index.Add(gfcFireProtection, ret);

                return ret;
            }

            /// <summary>
            /// Resets the map so that the next export starts with no stored indices.
            /// </summary>
            public static void Clear()
            {
                dicFireProtection2Index.Clear();
            }
        }
}
