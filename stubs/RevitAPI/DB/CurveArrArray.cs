// Part of the stand-in for the host's API (Autodesk Revit): a list of curve arrays.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArrArray : APIObject, IEnumerable
    {
        private readonly List<CurveArray> items = new List<CurveArray>();

        // Named apart from get_Item, which callers call as a method, as on the host.
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public CurveArray this[int index] => items[index];

        public void Append(CurveArray item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
