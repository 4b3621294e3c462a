namespace Autodesk.Revit.DB
{
    public class APIObject
    {
    }
}
