namespace Autodesk.Revit.DB
{
    public class XYZ
    {
    }
}
