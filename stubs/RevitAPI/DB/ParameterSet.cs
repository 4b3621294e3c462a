// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> items = new List<Parameter>();

        internal void Insert(Parameter item)
        {
            items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
