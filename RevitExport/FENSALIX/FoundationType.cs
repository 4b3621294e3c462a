namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Foundation shapes, with the type numbers FoundationOperation.IsAbnormality gives: stepped
    /// rectangles, a prism (tapered step), a tapered step of unequal faces.
    /// </summary>
    public enum FoundationType
    {
        FT_Rectangle = 0,
        FT_Prism = 1,
        FT_Cylinder = 5
    }

    public static class FoundationConstraintConvert
    {
        /// <summary>
        /// Foundation kinds beyond the parsed shapes.
        /// </summary>
        public enum type
        {
            IMPALEDPILECAP = 6
        }
    }
}
