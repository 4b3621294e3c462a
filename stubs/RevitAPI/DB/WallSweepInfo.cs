// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class WallSweepInfo
    {
        public WallSweepInfo(WallSweepType wallSweepType, bool vertical)
        {
            WallSweepType = wallSweepType;
        }

        internal WallSweepType WallSweepType { get; }

        public bool IsFixed { get; set; }

        public ElementId ProfileId { get; set; } = ElementId.InvalidElementId;

        public double WallOffset { get; set; }

        public WallSide WallSide { get; set; }
    }
}
