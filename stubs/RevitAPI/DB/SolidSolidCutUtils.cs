namespace Autodesk.Revit.DB
{
    public static class SolidSolidCutUtils
    {
    }
}
