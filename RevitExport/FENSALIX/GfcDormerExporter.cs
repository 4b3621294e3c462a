/*
 * Exporter for dormer elements that writes no element data of its own and returns solid shapes.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using Revit2GFCModel.Floor;
using RevitGeometryUtil;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
	public class GfcDormerExporter : GfcEntityExporter<ModelWraper.GfcDormer, NGfc2SolidShape>
	{
		/// <summary>
		/// Passes null as the second base constructor argument.
		/// </summary>
		public GfcDormerExporter(GfcModelExporter exporter) : base(exporter, null)
		{
		
		}
		protected override void createElement(Element element, GFloor gFloor)
		{
		}

		protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
		{
            // Solids are built with the false option of createSolidShape.
            return createSolidShape(element, transform, false);
		}
	}
}
