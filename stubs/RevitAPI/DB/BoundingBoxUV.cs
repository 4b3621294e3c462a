// Part of the stand-in for the host's API (Autodesk Revit): a 2D box, e.g. the parameter range of a face.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxUV : APIObject
    {
        public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
        {
            Min = new UV(minU, minV);
            Max = new UV(maxU, maxV);
        }

        public UV Min { get; set; }
        public UV Max { get; set; }
    }
}
