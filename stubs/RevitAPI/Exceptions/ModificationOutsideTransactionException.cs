// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.Exceptions
{
    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException(string message)
            : base(message)
        {
        }
    }
}
