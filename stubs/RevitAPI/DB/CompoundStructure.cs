namespace Autodesk.Revit.DB
{
    public class CompoundStructure
    {
    }
}
