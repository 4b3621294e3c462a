namespace Autodesk.Revit.DB
{
    public class WallSweep : Element
    {
    }
}
