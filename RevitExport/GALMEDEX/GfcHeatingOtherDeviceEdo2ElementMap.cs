/*
 * Writes each distinct heating device of the other category once and returns the cached index for
 * later equal devices. Equality is judged by GfcHeatingOtherDeviceComparer. The static dictionary
 * persists until Clear is called.
 */
using System.Collections.Generic;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    class GfcHeatingOtherDeviceEdo2ElementMap
    {
        static GfcHeatingOtherDeviceComparer comparer = new GfcHeatingOtherDeviceComparer();
        readonly static Dictionary<NGfc2HeatingOtherDevice, int> dicVenPipe2Index = new Dictionary<NGfc2HeatingOtherDevice, int>(comparer);
        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Returns -1 for any entity of a different type.
            if (!(entity is NGfc2HeatingOtherDevice))
                return -1;
            NGfc2HeatingOtherDevice gfcVentPipe = entity as NGfc2HeatingOtherDevice;
                
            // An equal device already written returns its stored index.
            if (dicVenPipe2Index.ContainsKey(gfcVentPipe))
                return dicVenPipe2Index[gfcVentPipe];
            // First occurrence is written and its index cached.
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
