// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A railing along its path (the model file's "path" curves); its top rail is an element hosted by it.</summary>
    public class Railing : Element
    {
        internal List<Curve> path = new List<Curve>();

        public ElementId TopRail => doc.elements.Values.OfType<TopRail>().FirstOrDefault(r => r.hostId.IntegerValue == id)?.Id ?? ElementId.InvalidElementId;

        public IList<Curve> GetPath()
        {
            return new List<Curve>(path);
        }
    }
}
