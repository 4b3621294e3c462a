namespace Autodesk.Revit.DB.Architecture
{
    public class RailingType : Autodesk.Revit.DB.ElementType
    {
    }
}
