namespace Autodesk.Revit.DB
{
    public class TransactionGroup
    {
    }
}
