namespace Revit2GFCControls.ModelCheckReport.Models
{
    /// <summary>
    /// State of a select-all check box over a list: all, none, or some of the items selected.
    /// </summary>
    public enum CheckBoxState
    {
        eUnSelected,
        eSelected,
        eMultiSelected
    }
}
