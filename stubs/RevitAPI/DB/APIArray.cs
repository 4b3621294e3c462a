// Part of the stand-in for the host's API (Autodesk Revit): not a host type. The list behind the
// host's typed arrays (CurveArray, EdgeArray, FaceArray, ...): filled with Append, read by Size,
// get_Item (callers call the host's indexed property as a method) and foreach.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class APIArray<T> : APIObject, IEnumerable
    {
        private readonly List<T> items = new List<T>();

        public int Size => items.Count;

        public bool IsEmpty => items.Count == 0;

        public T get_Item(int index) => items[index];

        // Named apart from get_Item, which callers call as a method, as on the host.
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public T this[int index] => items[index];

        public void Append(T item) => items.Add(item);

        public void Clear() => items.Clear();

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
