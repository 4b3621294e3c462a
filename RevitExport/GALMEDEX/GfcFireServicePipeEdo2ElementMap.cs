/*
 * Writes each distinct fire service pipe record once and returns its index. The static dictionary
 * uses GfcFireServicePipeComparer and is shared by every instance until Clear.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireServicePipeEdo2ElementMap
        {
            static GfcFireServicePipeComparer comparer = new GfcFireServicePipeComparer();

            static Dictionary<NGfc2FireServicePipe, int> dicVenPipe2Index = new Dictionary<NGfc2FireServicePipe, int>(comparer);

            /// <summary>
            /// Returns -1 for entities that are not fire service pipes.
            /// </summary>
            public static int FindEdoElement(NGfc2Entity entity)
            {
                if (!(entity is NGfc2FireServicePipe))
                    return -1;

                NGfc2FireServicePipe venPipe = entity as NGfc2FireServicePipe;

                // On a match, the first stored index is returned and nothing is written.
                if (dicVenPipe2Index.ContainsKey(venPipe))
                    return dicVenPipe2Index[venPipe];

                // New pipes are written first, and the writer's index is stored.
                int ret = RevitWriter.WriteEntity(venPipe);
                dicVenPipe2Index.Add(venPipe, ret);

                return ret;
            }

            /// <summary>
            /// Must run between exports to drop indices from the last file.
            /// </summary>
            public static void Clear()
            {
                dicVenPipe2Index.Clear();
            }
        }
}
