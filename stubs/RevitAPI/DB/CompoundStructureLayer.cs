namespace Autodesk.Revit.DB
{
    public class CompoundStructureLayer
    {
    }
}
