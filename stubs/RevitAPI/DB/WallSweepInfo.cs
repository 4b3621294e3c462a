namespace Autodesk.Revit.DB
{
    public class WallSweepInfo
    {
    }
}
