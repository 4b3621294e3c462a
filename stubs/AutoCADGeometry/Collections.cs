// Stand-in for the collections of the AutoCAD geometry library (Autodesk.AutoCAD.Geometry
// Point3dCollection, KnotCollection, DoubleCollection): ordered lists of points and numbers.
using System.Collections.ObjectModel;

namespace Autodesk.AutoCAD.Geometry
{
    public class Point3dCollection : Collection<Point3d>
    {
    }

    public class KnotCollection : Collection<double>
    {
    }

    public class DoubleCollection : Collection<double>
    {
    }
}
