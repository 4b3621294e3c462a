/*
 * Bundles the three callbacks the analysis engine uses to set the progress maximum, report each
 * converted object and handle cancellation, plus a flag that requests cancellation.
 */
namespace RevitAnalyzer
{
    public class ProgessBarDelegate
    {
        public ProgessBarDelegate(SetMaxCountDelegate setMaxDelegate, ProceedDelegate progressDelegate, CancelDelegate cancelDelegate)
        {
            IsNeedCancel = false;
            NeedProgressDelegate = progressDelegate;
            NeedCancelDelegate = cancelDelegate;
            SetMaxDelegate = setMaxDelegate;
        }
        public bool IsNeedCancel { get; set; }
        public ProceedDelegate NeedProgressDelegate { get; set; }
        public CancelDelegate NeedCancelDelegate { get; set; }
        public SetMaxCountDelegate SetMaxDelegate { get; set; }
    }
}
