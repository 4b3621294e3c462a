namespace Autodesk.Revit.DB
{
    public class FootPrintRoof : RoofBase
    {
    }
}
