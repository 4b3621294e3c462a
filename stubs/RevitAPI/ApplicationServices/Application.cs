namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
    }
}
