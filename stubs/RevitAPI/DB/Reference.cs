namespace Autodesk.Revit.DB
{
    public class Reference
    {
    }
}
