// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>Shape editing of a floor; the model file's floors are never shape-edited.</summary>
    public class SlabShapeEditor
    {
        internal SlabShapeEditor()
        {
        }

        public bool IsEnabled => false;
    }
}
