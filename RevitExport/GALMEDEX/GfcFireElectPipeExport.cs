/*
 * Holds the equality rule and write-once cache for NGfc2FireElectPipe entities. FindEdoElement
 * returns the index of a stored equal pipe, or writes the new pipe and stores its index. Clear
 * empties the static cache.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class GfcFireElectPipeComparer : IEqualityComparer<NGfc2FireElectPipe>
    {

        public bool Equals(NGfc2FireElectPipe left, NGfc2FireElectPipe right)
        {
            // Entities with different getType values never match. Otherwise name, pipe material,
            // diameter, bridge material, height and metal raceway material must all agree.
            if (left.getType() != right.getType())
            {
                return false;
            }

            bool isEqual = false;

            if (left.getName() == right.getName()
                && left.getPipeMaterial() == right.getPipeMaterial()
                && left.getDiameter() == right.getDiameter()
                && left.getBridgeMaterial() == right.getBridgeMaterial()
              && left.getEntHeight() == right.getEntHeight()
              && left.getMetalRacewayMaterial() == right.getMetalRacewayMaterial()
                )
            {
                isEqual = true;
            }

            return isEqual;
        }

        public int GetHashCode(NGfc2FireElectPipe obj)
        {
            // A constant hash, so the dictionary compares each stored pipe through Equals.
            return -1;
        }
    }

    class GfcFireElectPipeEdo2ElementMap
    {
        static GfcFireElectPipeComparer comparer = new GfcFireElectPipeComparer();
        private static Dictionary<NGfc2FireElectPipe, int> dicVenPipe2Index = new Dictionary<NGfc2FireElectPipe, int>(comparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2FireElectPipe))
            {
                return -1;
            }
            NGfc2FireElectPipe gfcFireElectPipe = entity as NGfc2FireElectPipe;
            if (dicVenPipe2Index.ContainsKey(gfcFireElectPipe))
            {
                return dicVenPipe2Index[gfcFireElectPipe];
            }
            else
            {
                int index = RevitWriter.WriteEntity(gfcFireElectPipe);
                dicVenPipe2Index.Add(gfcFireElectPipe, index);
                return index;
            }
        }

        public static void Clear()
        {
            dicVenPipe2Index.Clear();
        }
    }
}
