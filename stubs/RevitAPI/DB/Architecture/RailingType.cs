// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.Architecture
{
    public class RailingType : ElementType
    {
        internal double topRailHeight;

        public double TopRailHeight => topRailHeight;
    }
}
