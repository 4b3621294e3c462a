/*
 * Writes each distinct heating pipe once and returns its cached index for equal pipes. Equality is
 * judged by GfcHeatingPipeComparer. The static dictionary keeps its entries across exporter
 * instances until Clear empties it.
 */
using System.Collections.Generic;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    class GfcHeatingPipeEdo2ElementMap
    {
        static GfcHeatingPipeComparer comparer = new GfcHeatingPipeComparer();
        readonly static Dictionary<NGfc2HeatingPipe, int> dicVenPipe2Index = new Dictionary<NGfc2HeatingPipe, int>(comparer);
        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Returns -1 for any entity that is not a heating pipe.
            if (!(entity is NGfc2HeatingPipe))
                return -1;
            NGfc2HeatingPipe gfcVentPipe = entity as NGfc2HeatingPipe;
                
            // An equal pipe already written returns its stored index.
            if (dicVenPipe2Index.ContainsKey(gfcVentPipe))
                return dicVenPipe2Index[gfcVentPipe];
            // First occurrence is written and its index cached for later equal pipes.
            int entityIndex = RevitWriter.WriteEntity(gfcVentPipe);
            dicVenPipe2Index.Add(gfcVentPipe, entityIndex);
            return entityIndex;
        }

        public static void Clear()
        {
            dicVenPipe2Index.Clear();
        }
    }
}
