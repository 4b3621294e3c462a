using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX.WeakElectric
{
	/// <summary>
	/// 配电箱柜导出器
	/// </summary>
	class WeakDistributionExporter : GfcPointEntityExporter
	{
		/// <summary>
		/// No extra setup; the base class supplies the point handling.
		/// </summary>
		public WeakDistributionExporter()
			: base()
		{
			
		}

		public override string NORMERIXType
		{
			get { return "配电箱柜(弱)"; }
		}

		/// <summary>
		/// Builds a distribution box entity with its size values and a floor-relative elevation.
		/// </summary>
		protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
		{
			// Non-family elements are skipped because the elevation needs a LocationPoint.
			if (!(element is FamilyInstance))
			{
				return null;
			}

			NGfc2WeakDistribution entity = new NGfc2WeakDistribution();

			entity.setOwnerID(element.Id.IntegerValue);

			//label
			entity.setDescription(RevitWriter.WriteString(""));

			//name
			entity.setName(RevitWriter.WriteString(element.Name));

			//type
			string subType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
			// The mapped subtype takes priority, with the element name used otherwise.
			if (!string.IsNullOrEmpty(subType))
			{
				entity.setClass(RevitWriter.WriteString(subType));
			}
			else
			{
				entity.setClass(RevitWriter.WriteString(element.Name));
			}

			//config
			double calcWidth = 0;
			// A missing or non-numeric width leaves 0, since TryParse sets its output to 0 on
			// failure. A decimal string such as "600.5" is rounded to the nearest integer.
			double.TryParse(RevitPublicFun.GetParameterValueByName(element, "宽度"), out calcWidth);
			entity.setCalcWidth((int)System.Math.Round(calcWidth));

			double selfHeight = 0;
			// Height follows the same rule: any text that is not a number becomes 0.
			double.TryParse(RevitPublicFun.GetParameterValueByName(element, "高度"), out selfHeight);
			entity.setSelfHeight((int)System.Math.Round(selfHeight));

			double thickness = 0;
			// Depth is stored as thickness, again 0 when it cannot be parsed.
			double.TryParse(RevitPublicFun.GetParameterValueByName(element, "深度"), out thickness);
			entity.setThickness((int)System.Math.Round(thickness));

			//system
			entity.setLayType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 2)));
			entity.setSystemType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));
			
			//z
			NGfc2Floor flr = NGFCFloorManager.FindFloorObject(element, false);	
			// Elevation in metres above the structural elevation of the floor found with flag
			// false.
			double d = RevitPublicFun.FeetConvert2Meter(((element.Location as LocationPoint).Point).Z) - flr.getStructuralElevation();
			entity.setDevElev(RevitWriter.WriteElev(d));

			return entity;
		}

		protected override int exportElement(NGfc2Entity entity)
		{
			return WeakDistributionEdo2ElementMap.FindEdoElement(entity);
		}

		public override void ClearEdoMap()
		{
			WeakDistributionEdo2ElementMap.Clear();
		}
	}
}
