namespace Autodesk.Revit.DB
{
    public class Settings
    {
    }
}
