// Part of the stand-in for the host's API (Autodesk Revit): a list of edges, e.g. one edge loop of a face.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArray : APIObject, IEnumerable
    {
        private readonly List<Edge> items = new List<Edge>();

        public int Size => items.Count;

        public Edge get_Item(int index) => items[index];

        // Named apart from get_Item, which callers call as a method, as on the host.
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Edge this[int index] => items[index];

        public void Append(Edge item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
