// Part of the stand-in for the host's API (Autodesk Revit): a list of numbers, e.g. the knots of a spline.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DoubleArray : APIObject, IEnumerable
    {
        private readonly List<double> items = new List<double>();

        public int Size => items.Count;

        // Named apart from get_Item, which callers call as a method, as on the host.
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public double this[int index] => items[index];

        public void Append(double item) => items.Add(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
