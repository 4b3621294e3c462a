namespace Autodesk.Revit.DB
{
    public class FillPattern
    {
    }
}
