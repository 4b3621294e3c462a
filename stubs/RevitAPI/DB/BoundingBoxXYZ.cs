// Part of the stand-in for the host's API (Autodesk Revit): a box given by Min and Max in the coordinates of its Transform.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ : APIObject
    {
        public BoundingBoxXYZ()
        {
            Min = XYZ.Zero;
            Max = XYZ.Zero;
            Transform = Transform.Identity;
        }

        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        public Transform Transform { get; set; }
    }
}
