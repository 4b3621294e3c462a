// Part of the stand-in for the host's API (Autodesk Revit).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The failures of a transaction being committed. The stand-in's host finds none, so it makes no accessor (see FailuresProcessingEventArgs).</summary>
    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> messages = new List<FailureMessageAccessor>();

        public IList<FailureMessageAccessor> GetFailureMessages()
        {
            return messages;
        }

        public void DeleteAllWarnings()
        {
            messages.RemoveAll(m => m.GetSeverity() == FailureSeverity.Warning);
        }

        public void ResolveFailure(FailureMessageAccessor failure)
        {
            messages.Remove(failure);
        }
    }
}
