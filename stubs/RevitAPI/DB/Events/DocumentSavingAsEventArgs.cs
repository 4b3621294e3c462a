// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.Events
{
    /// <summary>What the add-in's DocumentSavingAs handler reads. Nothing saves a document under a new name here, so the stand-in's host never raises that event.</summary>
    public class DocumentSavingAsEventArgs : System.EventArgs
    {
        public Document Document { get; }
    }
}
