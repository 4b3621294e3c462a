// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message)
            : base(message)
        {
        }
    }
}
