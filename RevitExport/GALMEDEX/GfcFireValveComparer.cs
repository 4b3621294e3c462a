/*
 * Lets equal fire valves share one written entity. The comparer treats two valves as equal when
 * their name, material, class and standard values match. The map is a static dictionary keyed by
 * that comparer: FindEdoElement writes a valve only the first time an equal one is seen and
 * returns the stored index for later ones. Its contents persist across exporter instances until
 * Clear runs.
 */
using System.Collections.Generic;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    class GfcFireValveComparer:IEqualityComparer<NGfc2FireValve>
    {
        public bool Equals(NGfc2FireValve left, NGfc2FireValve right)
        {
            // Compares the values returned by the four getters with ==; all four must match.
            if (left.getName() == right.getName() && left.getMaterial() == right.getMaterial()
                && left.getClass() == right.getClass() && left.getStander() == right.getStander())
                return true;
            else
                return false;
        }
        /// <summary>
        /// Every valve hashes to -1, so the dictionary falls back to Equals against each stored
        /// key.
        /// </summary>
        public int GetHashCode(NGfc2FireValve obj)
        {
           return -1;
        }
    }
    class GfcFireValveEdo2ElementMap
    {
        static GfcFireValveComparer comparer = new GfcFireValveComparer();
        readonly static Dictionary<NGfc2FireValve, int> dicVenPipe2Index = new Dictionary<NGfc2FireValve, int>(comparer);
        /// <summary>
        /// Returns -1 for any entity that is not a fire valve.
        /// </summary>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2FireValve))
                return -1;
            NGfc2FireValve gfcVentPipe = entity as NGfc2FireValve;
                
            // An equal valve already written returns its stored index, and nothing new is written.
            if (dicVenPipe2Index.ContainsKey(gfcVentPipe))
                return dicVenPipe2Index[gfcVentPipe];
            // First occurrence: written once and its index cached for later equal valves.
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
