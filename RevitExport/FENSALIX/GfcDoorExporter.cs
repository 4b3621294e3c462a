/*
 * Exporter for doors, built on the wall-decoration base, that writes no element data of its own
 * and returns solid shapes.
 */
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
	public class GfcDoorExporter : WallDecorateBase<ModelWraper.GfcDoor, NGfc2SolidShape>
	{
		public GfcDoorExporter(GfcModelExporter exporter)
			: base(exporter)
		{
			
		}


		/// <summary>
		/// Left empty, so nothing is created here for a door.
		/// </summary>
		protected override void createElement(Element element, GFloor gFloor)
		{
		}

		/// <summary>
		/// Shapes come from createSolidShape with the given transform.
		/// </summary>
		protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
		{
		    return createSolidShape(element, transform);
		}
	}
}
