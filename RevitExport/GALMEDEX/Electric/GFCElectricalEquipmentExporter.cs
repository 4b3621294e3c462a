/*
 * Builds an electrical equipment entity from a Revit family instance and passes it to the
 * equipment map for writing. createEntity sets the class to the sub-type when one is found, or
 * else to the element name. It leaves description, stander and circuit number empty and stores an
 * elevation relative to the element's floor. exportElement then writes the entity, or reuses the
 * index of an equal one.
 */
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX.Electric
{
	class GfcElectricalEquipmentExporter : GfcPointEntityExporter
	{
		public GfcElectricalEquipmentExporter()
			: base()
		{
		}

		public override string NORMERIXType
		{
			get { return "Electrical Equipment(Elec)"; }
		}

		protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
		{
			if (!(element is Autodesk.Revit.DB.FamilyInstance))
			{
				return null;
			}

			int floor = NGFCFloorManager.FindFloor(element, false);
			NGfc2ElectricalEquipment entity = new NGfc2ElectricalEquipment();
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
			// Because stander is written from an empty string, equipment from this exporter is
			// deduplicated by name and class.
			entity.setStander(RevitWriter.WriteString(""));
			string systemType = FindString(element.Name, 0);
			entity.setSystemType(RevitWriter.WriteString(systemType));
			entity.setCircuitNumber(RevitWriter.WriteString(""));

			NGfc2Floor flr = NGFCFloorManager.FindFloorObject(element, false);
			// Example: if the converted Z is 3.5 and the floor's structural elevation is 3.0, the
			// stored device elevation is 0.5.
			double d = RevitPublicFun.FeetConvert2Meter(((element.Location as LocationPoint).Point).Z) - flr.getStructuralElevation();
			entity.setDevElev(RevitWriter.WriteElev(d));


			return entity;
		}

		protected override int exportElement(NGfc2Entity entity)
		{
			return GfcElectricalEquipment2ElementMap.FindEdoElement(entity);
		}

		public override void ClearEdoMap()
		{
			GfcElectricalEquipment2ElementMap.Clear();
		}
	}

}
