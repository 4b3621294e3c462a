// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A sweep or reveal along walls (the model file's "hosts" and "sweep").</summary>
    public class WallSweep : Element
    {
        internal List<ElementId> hostIds = new List<ElementId>();
        internal WallSweepInfo info;

        public ICollection<ElementId> GetHostIds()
        {
            return new List<ElementId>(hostIds);
        }

        public WallSweepInfo GetWallSweepInfo()
        {
            return info;
        }
    }
}
