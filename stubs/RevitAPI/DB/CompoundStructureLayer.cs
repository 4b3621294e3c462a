// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId;
        }

        public double Width { get; set; }

        public MaterialFunctionAssignment Function { get; set; }

        public ElementId MaterialId { get; set; }

        internal CompoundStructureLayer Copy()
        {
            return new CompoundStructureLayer(Width, Function, MaterialId);
        }
    }
}
