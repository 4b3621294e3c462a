namespace Autodesk.Revit.DB
{
    public class ExtrusionRoof : RoofBase
    {
    }
}
