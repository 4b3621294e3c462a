namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual
    }
}
