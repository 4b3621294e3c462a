namespace RevitExport.FENSALIX
{
    using Autodesk.Revit.DB;
    using Revit2GFCModel.Floor;
    using RevitExport.FENSALIX.ModelWraper;

    /// <summary>
    /// The gfc force wall exporter.
    /// </summary>
    public class GfcForceWallExporter : GfcAbnormityWallExporter<GfcForceWall>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GfcForceWallExporter"/> class.
        /// </summary>
        /// <param name="exporter">
        /// The exporter.
        /// </param>
        public GfcForceWallExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// The create element.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="gFloor">
        /// The g floor.
        /// </param>
        protected override void createElement(Element element, GFloor gFloor)
        {
            // The concrete grade is written before any type check, so every element gets it when
            // one is found.
            int concGrade = GfcModelExporter.GetConcGrade(m_ModelExporter.CurData, element);
            if (-1 != concGrade)
            {
                m_GfcElement.setConcGrade(concGrade);
            }

            // Null returns before the flag step; walls get the inner/outer flag.
            if (element == null)
            {
                return;
            }

            Wall wall = element as Wall;
            if (wall != null)
            {
                // Function values 0 and 5 give the inner flag; all other values give outer.
                int wallFunc = wall.WallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
                if (wallFunc == 0 || wallFunc == 5)
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
                }
                else
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
                }
            }
        }
    }
}
