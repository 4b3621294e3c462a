namespace Autodesk.Revit.DB
{
    public class Parameter
    {
    }
}
