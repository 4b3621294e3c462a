namespace Autodesk.Revit.DB
{
    public enum TransactionStatus
    {
        Started
    }
}
