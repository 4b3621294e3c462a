namespace RevitExport.FENSALIX
{
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using RevitAnalyzer.RevitConverter.Entity;
    using RevitExport.FENSALIX.ExportFoundation;
    using RevitExport.FENSALIX.ModelWraper;

    /// <summary>
    /// The n gfc force wall exporter.
    /// </summary>
    public class NGfcForceWallExporter : GfcObjectExporter<GfcForceWall, NGfc2SolidShape>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NGfcForceWallExporter"/> class.
        /// </summary>
        /// <param name="exporter">
        /// The exporter.
        /// </param>
        public NGfcForceWallExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        /// <summary>
        /// The create shape.
        /// </summary>
        /// <returns>
        /// The System.Collections.Generic.List`1[T -&gt; GFC_CLASSES.NGfc2SolidShape].
        /// </returns>
        protected override List<NGfc2SolidShape> createShape()
        {
            // Family instances use their original solids; other elements use the computed solid.
            if (this.DrawObj.Origin.RvtEle is FamilyInstance)
            {
                return this.createOriginSolidShape();
            }

            return this.createSolidShape();
        }

        /// <summary>
        /// The create element.
        /// </summary>
        protected override void createElement()
        {
            // Null elements return with no flag; walls get the inner/outer flag.
            var element = this.DrawObj.Origin.RvtEle;
            if (element == null)
            {
                return;
            }

            Wall wall = element as Wall;
            if (wall != null)
            {
                // Function values 0 and 5 give inner; all others give outer.
                int wallFunc = wall.WallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
                if (wallFunc == 0 || wallFunc == 5)
                {
                    this._gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
                }
                else
                {
                    this._gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
                }
            }
        }
    }
}
