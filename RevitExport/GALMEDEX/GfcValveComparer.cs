/*
 * Defines equality for valve entities by name, material, class and stander, and keeps a static map
 * from each distinct valve to the index of its written entity. FindEdoElement returns the stored
 * index for an equal valve, or writes the given one and records it. Entities that are not valves
 * give -1, and Clear empties the map between exports.
 */
namespace RevitExport.GALMEDEX
{
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Plumbing;
    using braletor.objectbufnet;

    internal class GfcValveComparer : IEqualityComparer<NGfc2Valve>
    {
        //需要重写的方法分别是Equals，GetHashCode
        public bool Equals(NGfc2Valve left, NGfc2Valve right)
        {
            //当返回true的时候视为一个相同对象
            if (left.getName() == right.getName()
                &&
                left.getMaterial() == right.getMaterial()
                &&
                left.getClass() == right.getClass()
                &&
                left.getStander() == right.getStander()
                )
                return true;
            else
                return false;
        }

        public int GetHashCode(NGfc2Valve obj)
        {
            // Constant hash: all valves fall into one bucket, and Equals alone decides matches.
            return -1;
        }
    }

    internal class GfcValveEdo2ElementMap
    {
        private readonly static GfcValveComparer gfcValveComparer = new GfcValveComparer();
        private static Dictionary<NGfc2Valve, int> dicValve2Index = new Dictionary<NGfc2Valve, int>(gfcValveComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2Valve))
                return -1;

            NGfc2Valve dEntity = entity as NGfc2Valve;
            // An equal valve returns the first one's index, so its own owner ID, system and
            // insulation values are not written.
            if (dicValve2Index.ContainsKey(dEntity))
                return dicValve2Index[dEntity];

            int index = RevitWriter.WriteEntity(dEntity);
            dicValve2Index.Add(dEntity, index);
            return index;
        }

        public static void Clear()
        {
            dicValve2Index.Clear();
        }
    }
}
