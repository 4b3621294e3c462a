// Part of the stand-in for the host's API (Autodesk Revit): a list of faces.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FaceArray : APIObject, IEnumerable
    {
        private readonly List<Face> items = new List<Face>();

        public int Size => items.Count;

        // Named apart from get_Item, which callers call as a method, as on the host.
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Face this[int index] => items[index];

        public void Append(Face item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
