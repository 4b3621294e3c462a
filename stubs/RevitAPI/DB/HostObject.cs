// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
        /// <summary>The elements hosted by this one: openings, embedded walls and other inserts, as asked.</summary>
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts)
        {
            return doc.elements.Values.Where(e => e.hostId.IntegerValue == id)
                .Where(e => e is Opening ? addRectOpenings : e is Wall ? includeEmbeddedWalls : true)
                .Select(e => e.Id).ToList();
        }
    }
}
