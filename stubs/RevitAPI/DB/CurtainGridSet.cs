// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurtainGridSet : IEnumerable
    {
        private readonly List<CurtainGrid> items = new List<CurtainGrid>();

        internal CurtainGridSet(CurtainGrid grid)
        {
            items.Add(grid);
        }

        public int Size => items.Count;

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
