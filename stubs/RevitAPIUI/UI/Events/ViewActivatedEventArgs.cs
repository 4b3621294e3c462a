namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : System.EventArgs
    {
    }
}
