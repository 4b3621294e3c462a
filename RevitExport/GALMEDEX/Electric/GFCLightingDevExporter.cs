/*
 * Builds a lighting device entity from a family instance. Its ceiling light model comes from an
 * element parameter, its type from the fixed string "0", and its elevation is relative to the
 * element's floor. exportEdo writes the entity directly and links it to its floor with an
 * aggregation relation. exportElement goes through the lighting map, which shares one written
 * record among devices with equal name, class and ceiling light model.
 */
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX.Electric
{
	class GfcLightingDevExporter : GfcPointEntityExporter
	{
		public GfcLightingDevExporter()
			: base()
		{
		}

		public override string NORMERIXType
		{
			get { return "Lighting Fixture(Elec)"; }
		}

		protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
		{
			if (!(element is Autodesk.Revit.DB.FamilyInstance))
			{
				return null;
			}

			NGfc2LightDevice entity = new NGfc2LightDevice();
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
			// The lighting comparer uses this value in place of stander when it decides whether
			// two devices are the same.
			entity.setCeilingLightModel(RevitWriter.WriteString(RevitPublicFun.GetParameterValueByName(element, "Electrical Data")));
			string systemType = FindString(element.Name, 0);
			entity.setSystemType(RevitWriter.WriteString(systemType));
			entity.setCircuitNumber(RevitWriter.WriteString(""));
			entity.setType(RevitWriter.WriteString("0"));

			NGfc2Floor flr = NGFCFloorManager.FindFloorObject(element, true);
			// Example: a converted Z of 6.2 over a floor at structural elevation 6.0 stores 0.2.
			double d = RevitPublicFun.FeetConvert2Meter(((element.Location as LocationPoint).Point).Z) - flr.getStructuralElevation();
			entity.setDevElev(RevitWriter.WriteElev(d));


			return entity;
		}

		/// <summary>
		/// This writes a new entity on every call, unlike the map path, and records the resulting
		/// index in edoIndex.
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
			return GfcLightingDevEdo2ElementMap.FindEdoElement(entity);
		}

		public override void ClearEdoMap()
		{
			GfcLightingDevEdo2ElementMap.Clear();
		}
	}

}
