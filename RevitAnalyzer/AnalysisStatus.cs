/*
 * Three callback signatures: one with no arguments, one taking a count, one taking a position.
 */
namespace RevitAnalyzer
{
    public delegate void CancelDelegate();
    public delegate void SetMaxCountDelegate(int count);
    public delegate void ProceedDelegate(int position);
}
