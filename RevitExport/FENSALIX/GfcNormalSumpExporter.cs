/*
 * Exports a hosted sump with a rectangular section as a section-point sump rather than a solid,
 * taking its values from the GSump draw object. getGFloor picks the floor cached for the host
 * object id. createElement writes the rectangle section, reusing a cached one when present, plus
 * thickness, top elevation and slope input. createShape writes the angle, mirror flag and
 * insertion point, and for edge sumps one edge-data entity per bottom width. A sump with no Parent
 * stops the export with a GfcExportException.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitAnalyzer.RevitConverter.Entity;
using Revit2GFCControls;
using Revit2GFCControls.NavigationPage;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
	public class GfcNormalSumpExporter : GfcObjectExporter<GfcSectionSump, NGfc2SectionPointShape>
	{
		public GfcNormalSumpExporter(GfcExporter exporter)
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
			// A sump without a host cannot be exported. The message names the Revit element id
			// and, for a linked model (UniqueID not -1), the linked project name.
			if (string.IsNullOrEmpty(DrawObj.Parent))
			{
				string message = "";
				if (_curData.UniqueID != -1)
				{
					message = "链接模型:" + Utility.GetProjectName(_curDoc) + ":RevitID:" + _curElement.Id.IntegerValue + "图元无主体";
				}
				else
				{
					message = "主模型:RevitID:" + _curElement.Id.IntegerValue + "图元无主体";
				}
				throw new GfcExportException("图元无主体", "集水坑", _curDoc.IsLinked, message, _curElement.Id.IntegerValue);
			}
			int Width = 0;
			int Height = 0;
			CurveArray curveArray = new CurveArray();
			GSump gSump = DrawObj as GSump;
			// Only the first curve loop is measured; IsRect returns the rectangle's width and
			// height through the two ref ints.
			foreach (Curve item in gSump.CurveLoops.First())
			{
				curveArray.Append(item);
			}
			GeometryUtil.IsRect(curveArray, ref Width, ref Height);
			RevitExport.FENSALIX.ModelWraper.GfcRectangleSection gfcRectangleSection = new RevitExport.FENSALIX.ModelWraper.GfcRectangleSection();
			gfcRectangleSection.setHeight(Height);
			gfcRectangleSection.setWidth(Width);
			int value = -1;
			// The cache maps a section entity to the id it was first written with; on a hit that
			// id is reused and nothing new is written.
			if (ExportCacheManager.GetInstance().GfcEntityToGfcId.ContainsKey(gfcRectangleSection))
			{
				value = ExportCacheManager.GetInstance().GfcEntityToGfcId[gfcRectangleSection];
			}
			else
			{
				value = _exporter.GfcFileWriter.WriteEntity(gfcRectangleSection);
				ExportCacheManager.GetInstance().GfcEntityToGfcId.Add(gfcRectangleSection, value);
			}
			_gfcElement.setSection(value);
			_gfcElement.setOutside(gSump.Outside.First());
			_gfcElement.setBottomSlabThick(gSump.BottomSlabThick * ExportUtils.MMSCALE);
			// The top elevation is scaled by MMSCALE, divided by 1000, and stored as a string
			// entity rather than a number.
			_gfcElement.setSlabTopElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, (gSump.SlabTopElev * ExportUtils.MMSCALE / 1000.0).ToString()));
			NGfc2SumpWideSlopeInput gfcSumpWideSlopeInput = new NGfc2SumpWideSlopeInput();
			gfcSumpWideSlopeInput.setBottomWide(gSump.BottomWide.First());
			_gfcElement.setSlopeInput(_exporter.GfcFileWriter.WriteEntity(gfcSumpWideSlopeInput));
		}

		protected override List<NGfc2SectionPointShape> createShape()
		{
			List<NGfc2SectionPointShape> list = new List<NGfc2SectionPointShape>();
			NGfc2SectionPointShape shape = new NGfc2SectionPointShape();
			bool mirrored = false;
			double rotation = 0.0;
			// Elements that are not family instances, or that lack a point location, keep angle 0
			// and no mirroring.
			if (_curElement is FamilyInstance)
			{
				FamilyInstance familyInstance = _curElement as FamilyInstance;
				LocationPoint locationPoint = familyInstance.Location as LocationPoint;
				if (locationPoint != null)
				{
					rotation = locationPoint.Rotation;
				}
				mirrored = familyInstance.Mirrored;
			}
			shape.setAngle(rotation);
			shape.setMirrorFlag(mirrored);
			GSump gSump = DrawObj as GSump;
			if (FoundationOperation.IsEdgeSump(gSump.Outside, gSump.BottomWide))
			{
				int count = gSump.BottomWide.Count;
				for (int i = 0; i < count; i++)
				{
					NGfc2EdgeData gfcEdgeData = new NGfc2EdgeData();
					gfcEdgeData.setType(-1);
					gfcEdgeData.setBaseType(2);
					gfcEdgeData.setLoopIndex(0);
					gfcEdgeData.setEdgeIndex(i);
					// Edges 0 and 2 swap parameter entries and the others keep their own, so with
					// four widths edges 0 to 3 read entries 2, 1, 0, 3. Each param is
					// "outside;bottomWide".
					int paramIndex = i;
					if (i == 0)
					{
						paramIndex = 2;
					}
					if (i == 2)
					{
						paramIndex = 0;
					}
					string param = string.Format("{0};{1}", gSump.Outside[paramIndex].ToString(), gSump.BottomWide[paramIndex].ToString());
					gfcEdgeData.setParam(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, param));
					shape.addEdgeDatas(_exporter.GfcFileWriter.WriteEntity(gfcEdgeData));
				}
			}
			shape.setInsertPt(GfcGeometryExporter.ExportVector2d(_exporter.GfcFileWriter, gSump.InsertPt));
			list.Add(shape);
			return list;
		}
	}
}
