// Part of the stand-in for the host's API (Autodesk Revit): the edge loops of a face.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray : APIObject, IEnumerable
    {
        private readonly List<EdgeArray> items = new List<EdgeArray>();

        public int Size => items.Count;

        public EdgeArray get_Item(int index) => items[index];

        // Named apart from get_Item, which callers call as a method, as on the host.
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public EdgeArray this[int index] => items[index];

        public void Append(EdgeArray item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
