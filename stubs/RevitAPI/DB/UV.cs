namespace Autodesk.Revit.DB
{
    public class UV
    {
    }
}
