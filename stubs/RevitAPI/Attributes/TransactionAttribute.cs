namespace Autodesk.Revit.Attributes
{
    public class TransactionAttribute : System.Attribute
    {
    }
}
