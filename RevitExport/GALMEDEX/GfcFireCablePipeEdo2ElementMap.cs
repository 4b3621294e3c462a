/*
 * Writes each distinct cable conduit record once and remembers its index. The comparer decides
 * what counts as equal, and the dictionary is static, so it is shared by every exporter instance
 * until Clear is called.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcFireCablePipeEdo2ElementMap
        {
            static GfcFireCablePipeComparer comparer = new GfcFireCablePipeComparer();
            
            static Dictionary<NGfc2FireCablePipe, int> dicVenPipe2Index = new Dictionary<NGfc2FireCablePipe, int>(comparer);

            /// <summary>
            /// Returns -1 when the entity is not a cable conduit, without writing anything.
            /// </summary>
            public static int FindEdoElement(NGfc2Entity entity)
            {
                if (!(entity is NGfc2FireCablePipe))
                    return -1;

                NGfc2FireCablePipe  fireCablePipe = entity as NGfc2FireCablePipe;

                // On a match, the index of the first equal record is returned and this record is
                // not written.
                if (dicVenPipe2Index.ContainsKey(fireCablePipe))
                    return dicVenPipe2Index[fireCablePipe];

                // A new record is written first, and the index the writer returns becomes the
                // stored value.
                int ret = RevitWriter.WriteEntity(fireCablePipe);
                dicVenPipe2Index.Add(fireCablePipe,ret);

                return ret;
            }
            
            /// <summary>
            /// Must run between exports, or indices from an earlier file would be handed out again.
            /// </summary>
            public static void Clear()
            {
                dicVenPipe2Index.Clear();
            }
        }
}
