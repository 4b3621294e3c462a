// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : System.EventArgs
    {
        private readonly FailuresAccessor accessor;
        private FailureProcessingResult result = FailureProcessingResult.Continue;

        internal FailuresProcessingEventArgs(FailuresAccessor accessor)
        {
            this.accessor = accessor;
        }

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
