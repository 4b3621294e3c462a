namespace RevitExport.FENSALIX
{
    using Autodesk.Revit.DB;

    using Revit2GFCModel.Floor;

    using Revit2GFCOperation;

    /// <summary>
    /// The wall decorate info.
    /// </summary>
    public class WallDecorateInfo
    {
        /// <summary>
        /// Gets or sets the bottom st id.
        /// </summary>
        public int BottomStId { get; set; }

        /// <summary>
        /// Gets or sets the bottom end id.
        /// </summary>
        public int BottomEndId { get; set; }

        /// <summary>
        /// Gets or sets the top st id.
        /// </summary>
        public int TopStId { get; set; }

        /// <summary>
        /// Gets or sets the top end id.
        /// </summary>
        public int TopEndId { get; set; }

        /// <summary>
        /// Gets or sets the surface info.
        /// </summary>
        public SurfaceInfo SurfaceInfo { get; set; }

        /// <summary>
        /// Gets or sets the wall.
        /// </summary>
        public Element Wall { get; set; }

        /// <summary>
        /// Gets or sets the host curve.
        /// </summary>
        public Curve HostCurve { get; set; }

        /// <summary>
        /// Gets or sets the arc info.
        /// </summary>
        public int ArcInfo { get; set; }
    }
}
