namespace Autodesk.Revit.DB
{
    public class Options
    {
    }
}
