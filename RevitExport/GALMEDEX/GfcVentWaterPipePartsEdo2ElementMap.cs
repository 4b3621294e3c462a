/*
 * Deduplicates vent water pipe part entities before they are written. FindEdoElement returns -1
 * for any other entity type, the cached index of an already-written equal part, or else writes the
 * part once and caches its index. The cache is a static dictionary shared by every caller until
 * Clear empties it, and GfcVentWaterPipePartsComparer decides which parts count as equal.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX
{
    class GfcVentWaterPipePartsComparer : IEqualityComparer<NGfc2VentWaterPipeParts>
    {
        public bool Equals(NGfc2VentWaterPipeParts left, NGfc2VentWaterPipeParts right)
        {
            if (left.getName() == right.getName()
                && left.getClass() == right.getClass()
                && left.getStander() == right.getStander())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every part gets the same hash, so the dictionary finds matches only through Equals on
        /// name, class and standard.
        /// </summary>
        public int GetHashCode(NGfc2VentWaterPipeParts obj)
        {
            return -1;
        }
    }
    internal class GfcVentWaterPipePartsEdo2ElementMap
    {
        private static GfcVentWaterPipePartsComparer gfcVentWaterPipePartsComparer = new GfcVentWaterPipePartsComparer();
        private static Dictionary<NGfc2VentWaterPipeParts, int> dicVentWaterPipeParts2Index = new Dictionary<NGfc2VentWaterPipeParts, int>(gfcVentWaterPipePartsComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (entity is NGfc2VentWaterPipeParts == false)
            {
                return -1;
            }
            NGfc2VentWaterPipeParts ventilation = entity as NGfc2VentWaterPipeParts;
            // Example: a second part with the same name, class and standard gets the first part's
            // index and is not written again.
            if (dicVentWaterPipeParts2Index.ContainsKey(ventilation))
            {
                return dicVentWaterPipeParts2Index[ventilation];
            }
            int eo = RevitWriter.WriteEntity(ventilation);
            dicVentWaterPipeParts2Index.Add(ventilation, eo);
            return eo;
        }
        public static void Clear()
        {
            dicVentWaterPipeParts2Index.Clear();
        }
    }
}
