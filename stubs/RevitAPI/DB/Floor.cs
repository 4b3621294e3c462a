// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class Floor : CeilingAndFloor
    {
        public FloorType FloorType => doc.GetElement(typeId) as FloorType;

        public SlabShapeEditor SlabShapeEditor => new SlabShapeEditor();
    }
}
