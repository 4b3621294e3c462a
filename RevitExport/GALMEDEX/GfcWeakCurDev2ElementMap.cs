/*
 * Writes each distinct fire hydrant record once and returns its index; FireHydrantExporter routes
 * its records here. The static dictionary uses GfcFireHydrantComparer and is shared across calls
 * until Clear.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcWeakCurDev2ElementMap
        {
            static GfcFireHydrantComparer gfcFireHydrantComparer = new GfcFireHydrantComparer();

            static Dictionary<NGfc2FireHydrant, int> dicFireHydrant2Index = new Dictionary<NGfc2FireHydrant, int>(gfcFireHydrantComparer);

            /// <summary>
            /// Returns -1 for any entity that is not a fire hydrant.
            /// </summary>
            public static int FindEdoElement(NGfc2Entity entity)
            {
                if (!(entity is NGfc2FireHydrant ))
                    return -1;

                NGfc2FireHydrant gfcFireHydrant = entity as NGfc2FireHydrant ;

                // On a match, the index of the first equal hydrant is returned and nothing new is
                // written.
                if (dicFireHydrant2Index.ContainsKey(gfcFireHydrant))
                    return dicFireHydrant2Index[gfcFireHydrant];

                // New hydrants are written, and the index the writer returns is stored.
                int ret = RevitWriter.WriteEntity(gfcFireHydrant);
                dicFireHydrant2Index.Add(gfcFireHydrant, ret);

                return ret;
            }

            /// <summary>
            /// Empties the map so the next export does not reuse old indices.
            /// </summary>
            public static void Clear()
            {
                dicFireHydrant2Index.Clear();
            }
        
    }
}
