/*
 * Builds a weak-current utensil entity from a family instance. It takes the stander from an
 * element parameter, fixes the type at "0" and stores an elevation relative to the element's
 * floor. exportElement passes the entity to the utensil map, which writes it once for each
 * distinct name, class and stander and reuses the index afterwards.
 */
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX.WeakElectric
{
	class WeakCurrentUtensilExporter : GfcPointEntityExporter
	{
		public WeakCurrentUtensilExporter()
			: base()
		{
		}

		public override string NORMERIXType
		{
			get { return "弱电器具(弱)"; }
		}

		protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
		{
			if (!(element is FamilyInstance))
			{
				return null;
			}

			int floor = NGFCFloorManager.FindFloor(element, false);
			NGfc2WeakCurrentUtensil entity = new NGfc2WeakCurrentUtensil();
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
			// The utensil comparer checks this value, so utensils whose parameter values differ
			// are written separately even when name and class match.
			entity.setStander(RevitWriter.WriteString(RevitPublicFun.GetParameterValueByName(element, "电气数据")));
			entity.setSystemType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));
			entity.setType(RevitWriter.WriteString("0"));

			NGfc2Floor flr = NGFCFloorManager.FindFloorObject(element, false);
			double d = RevitPublicFun.FeetConvert2Meter(((element.Location as LocationPoint).Point).Z) - flr.getStructuralElevation();
			// Example: a converted Z of 5.1 over a floor at structural elevation 5.0 stores 0.1.
			entity.setDevElev(RevitWriter.WriteElev(d));


			return entity;
		}

		protected override int exportElement(NGfc2Entity entity)
		{
			return GfcWeakCurUtensil2ElementMap.FindEdoElement(entity);
		}

		public override void ClearEdoMap()
		{
			GfcWeakCurUtensil2ElementMap.Clear();
		}
	}

}
