// Part of the stand-in for the host's API (Autodesk Revit): a list of curves.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArray : APIObject, IEnumerable
    {
        private readonly List<Curve> items = new List<Curve>();

        public int Size => items.Count;

        public Curve get_Item(int index) => items[index];

        // Named apart from get_Item, which callers call as a method, as on the host.
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Curve this[int index] => items[index];

        public void Append(Curve item) => items.Add(item);

        public void Clear() => items.Clear();

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
