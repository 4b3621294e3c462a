/*
 * Writes each distinct "other" fire entity once and returns its index. Equality comes from
 * GfcFireOtherEntsComparer, and the static dictionary is shared by all exporters until Clear runs.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireOtherEnts2ElementMap
        {
            static GfcFireOtherEntsComparer gfcFireDevicesComparer = new GfcFireOtherEntsComparer();

            static Dictionary<NGfc2FireOtherEnts, int> dicFireOtherEnts2Index = new Dictionary<NGfc2FireOtherEnts, int>(gfcFireDevicesComparer);

            /// <summary>
            /// Returns -1 for entities of any other type, without writing them.
            /// </summary>
            public static int FindEdoElement(NGfc2Entity entity)
            {
                if (!(entity is NGfc2FireOtherEnts))
                    return -1;

                NGfc2FireOtherEnts gfcFireOtherEnts = entity as NGfc2FireOtherEnts;

                // An equal record that was already stored returns its first index, and this record
                // is not written.
                if (dicFireOtherEnts2Index.ContainsKey(gfcFireOtherEnts))
                    return dicFireOtherEnts2Index[gfcFireOtherEnts];

                // A new record is written, and the writer's index is kept for later equal records.
                int ret = RevitWriter.WriteEntity(gfcFireOtherEnts);
                dicFireOtherEnts2Index.Add(gfcFireOtherEnts, ret);

                return ret;
            }

            /// <summary>
            /// Must be called between exports so that old indices are not reused.
            /// </summary>
            public static void Clear()
            {
                dicFireOtherEnts2Index.Clear();
            }
        }
}
