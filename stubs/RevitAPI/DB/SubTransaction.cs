namespace Autodesk.Revit.DB
{
    public class SubTransaction
    {
    }
}
