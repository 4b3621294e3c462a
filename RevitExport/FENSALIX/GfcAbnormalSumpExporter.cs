/*
 * Exports an irregular sump as a solid. It places the sump on the floor cached for its parent
 * object id when the cache has one, and otherwise on the floor the base class picks.
 */
using System.Collections.Generic;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX
{
    public class GfcAbnormalSumpExporter : GfcObjectExporter<GfcSump, NGfc2SolidShape>
	{
		public GfcAbnormalSumpExporter(GfcExporter exporter)
			: base(exporter)
		{
		}

		protected override GFloor getGFloor()
		{
			if (!string.IsNullOrEmpty(DrawObj.Parent) && ExportCacheManager.GetInstance().ObjectIdToFloor.ContainsKey(DrawObj.Parent))
			{
				return ExportCacheManager.GetInstance().ObjectIdToFloor[DrawObj.Parent];
			}
			return base.getGFloor();
		}

		protected override void createElement()
		{
		}

		protected override List<NGfc2SolidShape> createShape()
		{
			return createSolidShape();
		}
	}
}
