/*
 * Writes each distinct water "other" entity only once. The comparer treats two entities as equal
 * when their name, material, pipe type and diameter all match. The static map keeps the index that
 * RevitWriter returned for the first entity of each kind, so later matches reuse that index until
 * Clear empties the map.
 */
using Revit2GFCModel;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;

namespace RevitExport.GALMEDEX
{
    #region GfcWaterOtherEntsEdo2ElementMap
    class GfcWaterOtherEntsComparer : IEqualityComparer<NGfc2WaterOtherEnts>
    {

        public bool Equals(NGfc2WaterOtherEnts left, NGfc2WaterOtherEnts right)
        {
            if (left.getName() == right.getName() && left.getMaterial() == right.getMaterial() &&
                left.getPipeType() == right.getPipeType() && left.getDiameter() == right.getDiameter())
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(NGfc2WaterOtherEnts obj)
        {
            // A constant hash puts every key in one bucket, so the dictionary decides by Equals
            // alone and each lookup scans all stored keys.
            return -1;
        }
    }

    class GfcWaterOtherEntsEdo2ElementMap
    {

        static GfcWaterOtherEntsComparer gfcWaterOtherEntsComparer = new GfcWaterOtherEntsComparer();
        static Dictionary<NGfc2WaterOtherEnts, int> dicWaterOthers = new Dictionary<NGfc2WaterOtherEnts, int>(gfcWaterOtherEntsComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2WaterOtherEnts))
            {
                // Any other entity type gets -1, and nothing is written or stored for it.
                return -1;
            }

            NGfc2WaterOtherEnts obj = entity as NGfc2WaterOtherEnts;



            if (dicWaterOthers.ContainsKey(obj))
            {
                return dicWaterOthers[obj];
            }
            else
            {
                int iEntIndex = RevitWriter.WriteEntity(obj);
                dicWaterOthers.Add(obj, iEntIndex);

                return iEntIndex;
            }

        }

        public static void Clear()
        {
            dicWaterOthers.Clear();
        }

    }
    #endregion


}
