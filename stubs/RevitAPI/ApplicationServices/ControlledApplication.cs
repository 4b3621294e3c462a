namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication
    {
    }
}
