/*
 * Decides which NGfc2WeakCurrentPipe entities count as the same, comparing the same fields as the
 * cable pipe comparer. It keeps a static map from each distinct pipe to the index it was written
 * at, so FindEdoElement writes an equal pipe only once until Clear empties the map.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ExtensibleStorage;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    internal class GfcWeakCurrentPipeComparer : IEqualityComparer<NGfc2WeakCurrentPipe>
    {
        //equals方法相等判断条件，如果两个Family所有宙性值都一样，则认为相等
        public bool Equals(NGfc2WeakCurrentPipe left, NGfc2WeakCurrentPipe right)
        {
            if (left.getType() != right.getType())
            {
                return false;
            }

            bool bIsEqual = false;
            if (left.getName() == right.getName() && left.getPipeMaterial() == right.getPipeMaterial() &&
                left.getDiameter() == right.getDiameter() &&
                left.getBridgeMaterial() == right.getBridgeMaterial() && left.getEntHeight() == right.getEntHeight() &&
                left.getMetalRacewayMaterial() == right.getMetalRacewayMaterial())
            {
                bIsEqual = true;
            }

            return bIsEqual;
        }

        /// <summary>
        /// A constant hash sends every key to one bucket, so lookups rely on Equals alone and scan
        /// all stored pipes.
        /// </summary>
        public int GetHashCode(NGfc2WeakCurrentPipe obj)
        {
            return -1;
        }
    }

 
     internal class GfcWeakCurrentPipeEdo2ElementMap
    {
        private static GfcWeakCurrentPipeComparer comparer = new GfcWeakCurrentPipeComparer();

        //加快目录搜索时间
        private static Dictionary<NGfc2WeakCurrentPipe, int> dicVenPipe2Index =
            new Dictionary<NGfc2WeakCurrentPipe, int>(comparer);

        /// <summary>
        /// //使用参数族构件的经验交换机构->两个构件的Parameters+TypeParameters+FamilyName作为区分依据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Entities of other types return -1 without anything being written.
            if (!(entity is NGfc2WeakCurrentPipe))
            {
                return -1;
            }

            NGfc2WeakCurrentPipe venPipe = entity as NGfc2WeakCurrentPipe;
            if (dicVenPipe2Index.ContainsKey(venPipe))
            {
                return dicVenPipe2Index[venPipe];
            }
            else
            {
                // Reached only when no equal pipe is cached. WriteEntity throws if RevitWriter is
                // not open, and then nothing is added.
                int nVen = RevitWriter.WriteEntity(venPipe);
                dicVenPipe2Index.Add(venPipe, nVen);
                return nVen;
            }
        }

        public static void Clear()
        {
            dicVenPipe2Index.Clear();
        }
    }
}
