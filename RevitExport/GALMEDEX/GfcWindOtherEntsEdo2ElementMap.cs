/*
 * Deduplicates other-entity records the same way the vent part map does. FindEdoElement returns -1
 * for entities of any other type, the cached index for an equal record, or else writes a new
 * record and caches its index. The static dictionary keeps its entries until Clear.
 */
using System.Collections.Generic;


namespace RevitExport.GALMEDEX
{
    class GfcWindOtherEntsComparer : IEqualityComparer<NGfc2WindOtherEnts>
    {
        public bool Equals(NGfc2WindOtherEnts left, NGfc2WindOtherEnts right)
        {
            if (left.getName() == right.getName()
                && left.getMaterial() == right.getMaterial()
                && left.getPipeType() == right.getPipeType()
                && left.getDiameter() == right.getDiameter())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The constant hash leaves matching entirely to Equals, which requires name, material,
        /// pipe type and diameter to be equal under ==.
        /// </summary>
        public int GetHashCode(NGfc2WindOtherEnts obj)
        {
            return -1;
        }
    }
    internal class GfcWindOtherEntsEdo2ElementMap
    {
        private static GfcWindOtherEntsComparer gfcWindOtherEntsComparer = new GfcWindOtherEntsComparer();
        private static Dictionary<NGfc2WindOtherEnts, int> dicWindOtherEnts2Index = new Dictionary<NGfc2WindOtherEnts, int>(gfcWindOtherEntsComparer);


        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (entity is NGfc2WindOtherEnts == false)
            {
                return -1;
            }
            NGfc2WindOtherEnts ventilation = entity as NGfc2WindOtherEnts;
            if (dicWindOtherEnts2Index.ContainsKey(ventilation))
            {
                return dicWindOtherEnts2Index[ventilation];
            }
            // Only the first record of each equal group reaches RevitWriter; later ones reuse its
            // index.
            int eo = RevitWriter.WriteEntity(ventilation);
            dicWindOtherEnts2Index.Add(ventilation, eo);
            return eo;
        }
        public static void Clear()
        {
            dicWindOtherEnts2Index.Clear();
        }
    }
}
