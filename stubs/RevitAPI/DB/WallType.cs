// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
        internal WallKind kind = WallKind.Basic;

        public WallKind Kind => kind;

        public double Width => structure?.GetWidth() ?? get_Parameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM)?.AsDouble() ?? 0.0;
    }
}
