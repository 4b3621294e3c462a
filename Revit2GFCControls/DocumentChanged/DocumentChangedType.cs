namespace Revit2GFCControls.DocumentChanged
{
    /// <summary>
    /// The kinds of document change ChangedResponseFactory makes a response for.
    /// </summary>
    public enum DocumentChangedType
    {
        Add,
        Delete,
        NameChanged,
        PropertyChanged,
        Undo
    }
}
