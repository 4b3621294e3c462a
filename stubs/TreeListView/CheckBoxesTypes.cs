// Stand-in for System.Windows.Forms.CheckBoxesTypes of the TreeListView control: no check boxes,
// plain check boxes, or check boxes whose state passes down to the children.
namespace System.Windows.Forms
{
    public enum CheckBoxesTypes
    {
        None,
        Recursive
    }
}
