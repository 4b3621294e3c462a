/*
 * Writes each distinct fuel gas device once and reuses its index for equal ones. Equality follows
 * GfcFueGasDevComparer. The static dictionary persists across exporter instances until Clear runs.
 */
using System.Collections.Generic;
using Revit2GFCModel;
namespace RevitExport.GALMEDEX
{
    class GfcFuelGasDevEdo2ElementMap
    {
        static GfcFueGasDevComparer gfcHeatingDevComparer = new GfcFueGasDevComparer();
        readonly static Dictionary<NGfc2FuelGasDevice, int> dicFuelGasDev2Index = new Dictionary<NGfc2FuelGasDevice, int>(gfcHeatingDevComparer);
        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Returns -1 for any entity that is not a fuel gas device.
            if (!(entity is NGfc2FuelGasDevice))
                return -1;
            NGfc2FuelGasDevice gfcHeatingDev = entity as NGfc2FuelGasDevice;

            // An equal device already written returns its stored index, so no duplicate entity is
            // written.
            if (dicFuelGasDev2Index.ContainsKey(gfcHeatingDev))
                return dicFuelGasDev2Index[gfcHeatingDev];
            int entityIndex = RevitWriter.WriteEntity(gfcHeatingDev);
            dicFuelGasDev2Index.Add(gfcHeatingDev, entityIndex);
            return entityIndex;
        }

        public static void Clear()
        {
            dicFuelGasDev2Index.Clear();
        }
    }
}
