// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyTypeSet : IEnumerable
    {
        private readonly List<FamilyType> items;

        internal FamilyTypeSet(List<FamilyType> items)
        {
            this.items = items;
        }

        public int Size => items.Count;

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
