namespace Autodesk.Revit.DB
{
    public class Transaction
    {
    }
}
