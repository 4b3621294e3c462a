/*
 * Exports a sump from a Revit element as a section-point sump, taking every size from m_SumpParam,
 * which must be assigned before createElement or createShape runs. createElement writes a
 * rectangular section shared through RelationshipCenter's cache, then the outside width, bottom
 * slab thickness, top elevation and slope input. createShape writes the angle, mirror flag,
 * insertion point and optional edge data. exportEdo writes the sump and links it to its floor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
	public class GfcSectionSumpExporter : GfcEntityExporter<GfcSectionSump, NGfc2SectionPointShape>
	{
		public SumpParam m_SumpParam;

		public GfcSectionSumpExporter(GfcModelExporter exporter)
			: base(exporter, null)
		{
		}

		protected override void createElement(Element element, GFloor gFloor)
		{
			SumpParam param = m_SumpParam;
			int Width = 0;
			int Height = 0;
			// SumpSection is tested as a rectangle, and its width and height come back through the
			// ref ints.
			GeometryUtil.IsRect(param.SumpSection, ref Width, ref Height);
			RevitExport.FENSALIX.ModelWraper.GfcRectangleSection gfcRectangleSection = new RevitExport.FENSALIX.ModelWraper.GfcRectangleSection();
			gfcRectangleSection.setHeight(Height);
			gfcRectangleSection.setWidth(Width);
			int sectionID = -1;
			// Equal sections share one written entity: a cache hit reuses the stored id, and a
			// miss writes the section and records its id.
			if (RelationshipCenter.GetInstance().Caches.ContainsKey(gfcRectangleSection))
			{
				sectionID = RelationshipCenter.GetInstance().Caches[gfcRectangleSection];
			}
			else
			{
				sectionID = m_ModelExporter.Writer.WriteEntity(gfcRectangleSection);
				RelationshipCenter.GetInstance().Caches.Add(gfcRectangleSection, sectionID);
			}
			m_GfcElement.setSection(sectionID);
			m_GfcElement.setOutside(param.Outside.First());
			m_GfcElement.setBottomSlabThick(param.BottomSlabThick * ExportUtils.MMSCALE);
			m_GfcElement.setSlabTopElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, (param.SlabTopElev * ExportUtils.MMSCALE / 1000.0).ToString()));
			NGfc2SumpWideSlopeInput gfcSumpWideSlopeInput = new NGfc2SumpWideSlopeInput();
			gfcSumpWideSlopeInput.setBottomWide(param.BottomWide.First());
			m_GfcElement.setSlopeInput(m_ModelExporter.Writer.WriteEntity(gfcSumpWideSlopeInput));
		}

		protected override List<NGfc2SectionPointShape> createShape(Element element, Transform transform)
		{
			List<NGfc2SectionPointShape> list = new List<NGfc2SectionPointShape>();
			NGfc2SectionPointShape shape = new NGfc2SectionPointShape();
			bool mirrored = false;
			double rotation = 0.0;
			if (element is FamilyInstance)
			{
				FamilyInstance familyInstance = element as FamilyInstance;
				LocationPoint locationPoint = familyInstance.Location as LocationPoint;
				if (locationPoint != null)
				{
					rotation = locationPoint.Rotation;
				}
				mirrored = familyInstance.Mirrored;
			}
			shape.setAngle(rotation);
			shape.setMirrorFlag(mirrored);
			SumpParam param = m_SumpParam;
			if (FoundationOperation.IsEdgeSump(param.Outside, param.BottomWide))
			{
				int count = param.BottomWide.Count;
				for (int j = 0; j < count; j++)
				{
					NGfc2EdgeData gfcEdgeData = new NGfc2EdgeData();
					gfcEdgeData.setType(-1);
					gfcEdgeData.setBaseType(2);
					gfcEdgeData.setLoopIndex(0);
					gfcEdgeData.setEdgeIndex(j);
					// Edges 0 and 2 read each other's entries. The second value is the gap between
					// bottom width and outside, so outside 300 with bottom width 500 gives
					// "300;200".
					int i = j;
					if (j == 0)
					{
						i = 2;
					}
					if (j == 2)
					{
						i = 0;
					}
					string param2 = string.Format("{0};{1}", param.Outside[i].ToString(), Math.Abs(param.BottomWide[i] - param.Outside[i]).ToString());
					gfcEdgeData.setParam(GfcCommonExporter.ExportString(m_ModelExporter.Writer, param2));
					shape.addEdgeDatas(m_ModelExporter.Writer.WriteEntity(gfcEdgeData));
				}
			}
			// The parent transform is passed with the insertion point, whereas the rotation comes
			// straight from the instance location.
			shape.setInsertPt(GfcGeometryExporter.ExportVector2d(m_ModelExporter.Writer, param.InsertPt, transform));
			list.Add(shape);
			return list;
		}

		protected override int exportEdo(Element element, GfcSectionSump entity)
		{
			// The sump is written first so that its id exists before the aggregate relation names
			// it as a child of m_Floor. The method returns the sump's id, not the relation's.
			int Id = m_ModelExporter.Writer.WriteEntity(entity);
			int id = m_Floor.Id;
			NGfc2RelAggregates gfcRelAggregates = new NGfc2RelAggregates();
			gfcRelAggregates.setRelatingObject(id);
			gfcRelAggregates.addRelatedObjects(Id);
			m_ModelExporter.Writer.WriteEntity(gfcRelAggregates);
			return Id;
		}
	}
}
