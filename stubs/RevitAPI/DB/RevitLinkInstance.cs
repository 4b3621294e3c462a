namespace Autodesk.Revit.DB
{
    public class RevitLinkInstance : Instance
    {
    }
}
