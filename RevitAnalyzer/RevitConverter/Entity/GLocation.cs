/*
 * A location kind (bounding box or location), and a contract for building, serializing, restoring
 * and transforming a Revit Solid.
 */
using Autodesk.Revit.DB;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public enum LocationType{
        BoundingBox=0,
        Location=1
    }

    public interface IGSolidCreation
    {
        Solid CreateSolid();

        string Serialize();

        bool DeSerialize(string desc);

        void ApplyTransform(Transform mat);
    };
}
