/*
 * Writes each distinct fire sprinkler record once and returns its index. Equality comes from
 * GfcFireSprinklerComparer, and the static dictionary is shared by all callers until Clear is
 * called.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireSprinkler2ElementMap
        {
            static GfcFireSprinklerComparer gfcFireSprinklerComparer = new GfcFireSprinklerComparer();

            static Dictionary<NGfc2FireSprinkler, int> dicFireProtection2Index = new Dictionary<NGfc2FireSprinkler, int>(gfcFireSprinklerComparer);

            /// <summary>
            /// Returns -1 for any entity that is not a fire sprinkler, without writing it.
            /// </summary>
            public static int FindEdoElement(NGfc2Entity entity)
            {
                if (!(entity is NGfc2FireSprinkler))
                    return -1;

                NGfc2FireSprinkler gfcFireProtection = entity as NGfc2FireSprinkler;

                // An equal sprinkler that is already stored returns its first index, and this
                // record is skipped.
                if (dicFireProtection2Index.ContainsKey(gfcFireProtection))
                    return dicFireProtection2Index[gfcFireProtection];

                // New sprinklers are written, and the writer's index is stored under this record.
                int ret = RevitWriter.WriteEntity(gfcFireProtection);
                dicFireProtection2Index.Add(gfcFireProtection, ret);

                return ret;
            }

            /// <summary>
            /// Must run between exports, or earlier indices would be returned for the new file.
            /// </summary>
            public static void Clear()
            {
                dicFireProtection2Index.Clear();
            }
        }
}
