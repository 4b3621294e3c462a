// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.Events
{
    /// <summary>What the add-in's FailuresProcessing handler reads. The stand-in's host finds no failures, so it never raises that event.</summary>
    public class FailuresProcessingEventArgs : System.EventArgs
    {
        private readonly FailuresAccessor accessor;
        private FailureProcessingResult result = FailureProcessingResult.Continue;

        public FailuresAccessor GetFailuresAccessor()
        {
            return accessor;
        }

        public void SetProcessingResult(FailureProcessingResult result)
        {
            this.result = result;
        }
    }
}
