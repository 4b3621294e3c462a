// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> items;

        internal ConnectorSet(IEnumerable<Connector> items)
        {
            this.items = new List<Connector>(items);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
