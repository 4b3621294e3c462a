// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A rail along its path (the model file's "path" curves).</summary>
    public class ContinuousRail : Element
    {
        internal List<Curve> path = new List<Curve>();

        public IList<Curve> GetPath()
        {
            return new List<Curve>(path);
        }
    }
}
