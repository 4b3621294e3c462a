/*
 * Writes each distinct heating device once and returns the cached index for equal ones. Equality
 * is judged by GfcHeatingDevComparer. The static dictionary outlives each exporter until Clear
 * empties it.
 */
using System.Collections.Generic;
using Revit2GFCModel;
namespace RevitExport.GALMEDEX
{
    class GfcHeatingDevEdo2ElementMap
    {
        static GfcHeatingDevComparer gfcHeatingDevComparer = new GfcHeatingDevComparer();
        readonly static Dictionary<NGfc2HeatingDevice, int> dicHeatingDev2Index = new Dictionary<NGfc2HeatingDevice, int>(gfcHeatingDevComparer);
        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Returns -1 for any entity that is not a heating device.
            if (!(entity is NGfc2HeatingDevice))
                return -1;
            NGfc2HeatingDevice gfcHeatingDev = entity as NGfc2HeatingDevice;

            // An existing equal device returns its stored index, and nothing is written.
            if (dicHeatingDev2Index.ContainsKey(gfcHeatingDev))
                return dicHeatingDev2Index[gfcHeatingDev];
            // First occurrence: written and cached under its comparer key.
            int entityIndex = RevitWriter.WriteEntity(gfcHeatingDev);
            dicHeatingDev2Index.Add(gfcHeatingDev, entityIndex);
            return entityIndex;
        }

        public static void Clear()
        {
            dicHeatingDev2Index.Clear();
        }
    }
}
