// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : MEPCurve
    {
        public PipeType PipeType => doc.GetElement(typeId) as PipeType;
    }
}
