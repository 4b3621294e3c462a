namespace Autodesk.Revit.Attributes
{
    public class RegenerationAttribute : System.Attribute
    {
    }
}
