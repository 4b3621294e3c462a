// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException(string message)
            : base(message)
        {
        }
    }
}
