/*
 * Exports weak-current sundry components from family instances. It leaves stander and system type
 * empty and stores an elevation relative to the element's floor. exportEdo writes the entity on
 * each call and then writes an aggregation relation placing it under the element's floor.
 * exportElement instead uses the sundry map, which writes each distinct entity once.
 */
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX.WeakElectric
{
	/// <summary>
	/// 零星构件导出器
	/// </summary>
	class WeakOtherEntsExporter : GfcPointEntityExporter
	{
		public WeakOtherEntsExporter()
			: base()
		{
			
		}

		public override string NORMERIXType
		{
			get { return "零星构件(弱)"; }
		}

		protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
		{
			if (!(element is FamilyInstance))
			{
				return null;
			}

			int floor = NGFCFloorManager.FindFloor(element, false);
			NGfc2WeakOtherEnts entity = new NGfc2WeakOtherEnts();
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
			// With stander and system type both empty, entities from this exporter are matched by
			// name and class alone in the sundry map.
			entity.setStander(RevitWriter.WriteString(""));
			entity.setSystemType(RevitWriter.WriteString(""));

			NGfc2Floor flr = NGFCFloorManager.FindFloorObject(element, true);
			double d = RevitPublicFun.FeetConvert2Meter(((element.Location as LocationPoint).Point).Z) - flr.getStructuralElevation();
			// Example: a converted Z of 7.4 over a floor at structural elevation 7.0 stores 0.4.
			entity.setDevElev(RevitWriter.WriteElev(d));


			return entity;
		}

		/// <summary>
		/// A null element yields -1 and nothing is written. Otherwise the entity is written first,
		/// because its index is needed as the related object of the floor relation.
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
			return GfcWeakOtherEnts2ElementMap.FindEdoElement(entity);
		}

		public override void ClearEdoMap()
		{
			GfcWeakOtherEnts2ElementMap.Clear();
		}

	}
}
