// Part of the stand-in for the host's API (Autodesk Revit): the results of an intersection.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class IntersectionResultArray : APIObject, IEnumerable
    {
        private readonly List<IntersectionResult> items = new List<IntersectionResult>();

        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;

        public IntersectionResult get_Item(int index) => items[index];

        // Named apart from get_Item, which callers call as a method, as on the host.
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public IntersectionResult this[int index] => items[index];

        public void Append(IntersectionResult item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
