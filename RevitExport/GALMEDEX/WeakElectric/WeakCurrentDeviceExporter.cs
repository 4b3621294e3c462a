/*
 * Builds a weak-current device entity from a family instance. It leaves the stander empty, takes
 * the system type from FindString on the element name, and stores an elevation relative to the
 * element's floor. exportElement then hands the entity to the weak-current device map. That map
 * writes it only if no entity with the same name and class has been written since the last Clear.
 */
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX.WeakElectric
{
	class WeakCurrentDeviceExporter : GfcPointEntityExporter
	{
		public WeakCurrentDeviceExporter()
			: base()
		{
		}

		public override string NORMERIXType
		{
			get { return "弱电设备(弱)"; }
		}

		protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
		{
			if (!(element is FamilyInstance))
			{
				return null;
			}

			int floor = NGFCFloorManager.FindFloor(element, false);
			NGfc2WeakCurrentDevice entity = new NGfc2WeakCurrentDevice();
			entity.setOwnerID(element.Id.IntegerValue);
			entity.setDescription(RevitWriter.WriteString(""));
			entity.setName(RevitWriter.WriteString(element.Name));
			string subType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
			// The sub-type is preferred as the class, and the element name is the fallback when
			// none is found.
			if (!string.IsNullOrEmpty(subType))
			{
				entity.setClass(RevitWriter.WriteString(subType));
			}
			else
			{
				entity.setClass(RevitWriter.WriteString(element.Name));
			}
			entity.setStander(RevitWriter.WriteString(""));
			entity.setSystemType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));

			NGfc2Floor flr = NGFCFloorManager.FindFloorObject(element, false);
			double d = RevitPublicFun.FeetConvert2Meter(((element.Location as LocationPoint).Point).Z) - flr.getStructuralElevation();
			// Example: a converted Z of 2.8 over a floor at structural elevation 2.5 stores 0.3.
			entity.setDevElev(RevitWriter.WriteElev(d));


			return entity;
		}

		protected override int exportElement(NGfc2Entity entity)
		{
			return GfcWeakCurDev2ElementMap.FindEdoElement(entity);
		}

		public override void ClearEdoMap()
		{
			GfcWeakCurDev2ElementMap.Clear();
		}
	}
}
