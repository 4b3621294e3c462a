// Part of the stand-in for the host's API (Autodesk Revit).
namespace Autodesk.Revit.DB
{
    /// <summary>Options for the failures a transaction raises; the stand-in raises none, so they are only kept.</summary>
    public class FailureHandlingOptions
    {
        internal bool clearAfterRollback;
        internal bool delayedMiniWarnings;

        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback)
        {
            this.clearAfterRollback = clearAfterRollback;
            return this;
        }

        public FailureHandlingOptions SetDelayedMiniWarnings(bool delayedMiniWarnings)
        {
            this.delayedMiniWarnings = delayedMiniWarnings;
            return this;
        }
    }
}
