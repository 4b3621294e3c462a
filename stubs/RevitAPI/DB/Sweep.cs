// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Sweep : GenericForm
    {
        public Sketch ProfileSketch => ShapeSketch();

        /// <summary>The path: the shape's direction over its depth, from the first profile point.</summary>
        public Sketch PathSketch
        {
            get
            {
                XYZ start = shape.Loops[0][0];
                CurveArray path = new CurveArray();
                path.Append(Line.CreateBound(start, start + shape.Direction * shape.Depth));
                CurveArrArray profile = new CurveArrArray();
                profile.Append(path);
                XYZ x = shape.Direction;
                XYZ y = (shape.Loops[0][1] - start).Normalize();
                return new Sketch(profile, new Plane(x, y, start));
            }
        }
    }
}
