namespace Autodesk.Revit.DB
{
    public class Color
    {
    }
}
