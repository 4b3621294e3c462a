namespace Autodesk.Revit.DB
{
    public enum WallSweepType
    {
        Reveal,
        Sweep
    }
}
