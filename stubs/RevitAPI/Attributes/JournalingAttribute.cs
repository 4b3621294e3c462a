namespace Autodesk.Revit.Attributes
{
    public class JournalingAttribute : System.Attribute
    {
    }
}
