// Part of the stand-in for the host's API (Autodesk Revit): a list of numbers, e.g. the knots of a spline.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DoubleArray : APIObject, IEnumerable
    {
        private readonly List<double> items = new List<double>();

        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;

        public double get_Item(int index) => items[index];

        // Named apart from get_Item, which callers call as a method, as on the host.
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public double this[int index] => items[index];

        public void Append(double item) => items.Add(item);

        public void Clear() => items.Clear();

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
