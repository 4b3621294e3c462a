// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : System.InvalidOperationException
    {
        public InvalidOperationException(string message)
            : base(message)
        {
        }
    }
}
