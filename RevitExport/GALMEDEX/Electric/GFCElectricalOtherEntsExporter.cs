/*
 * Exports sundry electrical components. createEntity builds an entity from a family instance,
 * taking its stander from an element parameter and its elevation relative to its floor. exportEdo
 * writes that entity and then an aggregation relation that places it under the element's floor.
 * exportElement instead goes through the sundry-components map, which writes only one entity for
 * each matching name, class and stander.
 */
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX.Electric
{
	/// <summary>
	/// 器件的导出
	/// </summary>
	class GfcElectricalOtherEntsExporter : GfcPointEntityExporter
	{
		public GfcElectricalOtherEntsExporter()
			: base()
		{
		}

		public override string NORMERIXType
		{
			get { return "零星构件(电)"; }
		}

		protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
		{
			if (!(element is Autodesk.Revit.DB.FamilyInstance))
			{
				return null;
			}

			int floor = NGFCFloorManager.FindFloor(element, false);
			NGfc2ElectricalOtherEnts entity = new NGfc2ElectricalOtherEnts();
			entity.setOwnerID(element.Id.IntegerValue);
			entity.setDescription(RevitWriter.WriteString(""));
			entity.setName(RevitWriter.WriteString(element.Name));
			string subType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
			if (!string.IsNullOrEmpty(subType))
			{
				entity.setClass(RevitWriter.WriteString(subType));
			}
			else
			{
				entity.setClass(RevitWriter.WriteString(element.Name));
			}
			// The stander feeds the matching map's comparer, so instances whose parameter values
			// differ are written as separate entities.
			entity.setStander(RevitWriter.WriteString(RevitPublicFun.GetParameterValueByName(element, "长度*宽度")));
			string systemType = FindString(element.Name, 0);
			entity.setSystemType(RevitWriter.WriteString(systemType));
			entity.setCircuitNumber(RevitWriter.WriteString(""));

			NGfc2Floor flr = NGFCFloorManager.FindFloorObject(element, true);
			// Example: a converted Z of 4.2 over a floor at structural elevation 4.0 stores 0.2.
			double d = RevitPublicFun.FeetConvert2Meter(((element.Location as LocationPoint).Point).Z) - flr.getStructuralElevation();
			entity.setDevElev(RevitWriter.WriteElev(d));


			return entity;
		}

		/// <summary>
		/// Unlike exportElement, this writes the entity on every call without consulting the map.
		/// It then writes the floor-to-entity relation and keeps the index in the edoIndex field.
		/// </summary>
		protected override int exportEdo(Autodesk.Revit.DB.Element element, NGfc2Entity entity)
		{
			if (element == null)
			{
				return -1;
			}
			int floor = NGFCFloorManager.FindFloor(element, true);
			int edoIndex = RevitWriter.WriteEntity(entity);
			NGfc2RelAggregates rel = new NGfc2RelAggregates();
			rel.setRelatingObject(floor);
			rel.addRelatedObjects(edoIndex);
			RevitWriter.WriteEntity(rel);
			this.edoIndex = edoIndex;
			return edoIndex;
		}


		protected override int exportElement(NGfc2Entity entity)
		{
			return GfcElectricalOtherEntsEdo2ElementMap.FindEdoElement(entity);
		}

		public override void ClearEdoMap()
		{
			GfcElectricalOtherEntsEdo2ElementMap.Clear();
		}
	}

}
