namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : System.ArgumentException
    {
    }
}
