/*
 * Deduplicates NGfc2HeatOtherEnts entities as they are written. FindEdoElement writes the first
 * entity of each kind and hands back its cached index for every later equal one. Clear empties the
 * cache.
 */
using System.Collections.Generic;
namespace RevitExport.GALMEDEX
{
    class GfcHeatOtherEntsComparer : IEqualityComparer<NGfc2HeatOtherEnts>
    {
        public bool Equals(NGfc2HeatOtherEnts left, NGfc2HeatOtherEnts right)
        {
            // Entities count as equal when name, material, pipe type and diameter all compare
            // equal with ==.
            if (left.getName() == right.getName()
                && left.getMaterial() == right.getMaterial()
                && left.getPipeType() == right.getPipeType()
                && left.getDiameter() == right.getDiameter())
            {
                return true;
            }
            return false;
        }
        public int GetHashCode(NGfc2HeatOtherEnts obj)
        {
            // A constant hash puts every key in one bucket, so each lookup falls back to Equals.
            return -1;
        }
    }
    class GfcHeatOtherEntsEdo2ElementMap
    {
        static GfcHeatOtherEntsComparer comparer = new GfcHeatOtherEntsComparer();
        static Dictionary<NGfc2HeatOtherEnts, int> dicVenPipe2Index = new Dictionary<NGfc2HeatOtherEnts, int>(comparer);
        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Other entity kinds get -1 and nothing is written.
            if (entity is NGfc2HeatOtherEnts == false) return -1;
            NGfc2HeatOtherEnts cur = entity as NGfc2HeatOtherEnts;
            if (dicVenPipe2Index.ContainsKey(cur)) return dicVenPipe2Index[cur];
            int valveIndex = RevitWriter.WriteEntity(cur);
            dicVenPipe2Index.Add(cur, valveIndex);
            return valveIndex;
        }
        public static void Clear()
        {
            dicVenPipe2Index.Clear();
        }
    }
}
