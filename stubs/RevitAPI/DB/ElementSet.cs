// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementSet : IEnumerable
    {
        private readonly List<Element> items = new List<Element>();

        public bool Insert(Element item)
        {
            if (items.Contains(item)) return false;
            items.Add(item);
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
