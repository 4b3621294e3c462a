// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Instance : Element
    {
        /// <summary>From the instance's coordinates to the model's: its location point and rotation about Z, or the start and direction of its location curve.</summary>
        public virtual Transform GetTotalTransform()
        {
            if (location is LocationPoint lp)
            {
                Transform rotation = Transform.CreateRotation(XYZ.BasisZ, lp.Rotation);
                return Transform.CreateTranslation(lp.Point).Multiply(rotation);
            }
            if (location is LocationCurve lc && lc.Curve is Line line)
            {
                Transform t = Transform.Identity;
                XYZ x = line.Direction;
                t.Origin = line.GetEndPoint(0);
                t.BasisX = x;
                t.BasisY = XYZ.BasisZ.CrossProduct(x).Normalize();
                t.BasisZ = x.CrossProduct(t.BasisY);
                return t;
            }
            return Transform.Identity;
        }
    }
}
