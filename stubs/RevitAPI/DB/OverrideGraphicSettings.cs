namespace Autodesk.Revit.DB
{
    public class OverrideGraphicSettings
    {
    }
}
