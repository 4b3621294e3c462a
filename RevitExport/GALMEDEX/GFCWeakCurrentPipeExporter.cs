/*
 * Builds a weak-current pipe entity from a line element whose start and end points are held by the
 * base exporter. Materials, system type, lay type and wire stander come from FindString and
 * FindStringLast on the element name. Diameter and height come from element parameters. The top
 * elevations come from the lower and higher endpoint heights, shifted by a size-based offset
 * according to the level type, and are measured from the floor found at the lower height.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
	/// <summary>
	/// 弱电管道
	/// </summary>
	class GfcWeakCurrentPipeExporter : GfcLineEntityExporter
	{
		public GfcWeakCurrentPipeExporter()
			: base()
		{
		}

		public GfcWeakCurrentPipeExporter(XYZ startArgu, XYZ endArgu)
			: base(startArgu, endArgu)
		{
		}

		public override string NORMERIXType
		{
			get { return "电缆导管(消)"; }
		}

		protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
		{
			ElectricLineType ltype = RevitPublicFun.GetElectricLineType(GfcExporter.CurData, element);

			NGfc2WeakCurrentPipe entity = new NGfc2WeakCurrentPipe();
			entity.setName(RevitWriter.WriteString(element.Name));
			entity.setOwnerID(element.Id.IntegerValue);
			entity.setBridgeMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
			entity.setCircuitNumber(RevitWriter.WriteString(""));
			entity.setSystemType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));
			entity.setDescription(RevitWriter.WriteString(""));
			entity.setElectricalWireStander(RevitWriter.WriteString(GfcEntityExporter.FindStringLast(element.Name, 4)));
			entity.setLayType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 3)));
			entity.setMetalRacewayMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
			entity.setPipeMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));

			//get diameter
			double diameterM = 0;
			string width = RevitPublicFun.OutputPara(element, (BuiltInParameter)(-1140123));
			if (width.Equals(""))
			{
				width = RevitPublicFun.OutputPara(element, (BuiltInParameter)(-1140122));
			}
			else
			{
				// diameterM is the width divided by 2000, so "100" gives 0.05. When the first
				// parameter is empty, the fallback value is read into width but diameterM stays 0
				// until the height check below.
				diameterM = System.Convert.ToDouble(width) / 2000.0;
			}
			entity.setDiameter(System.Convert.ToDouble(width));

			//get height
			string height = RevitPublicFun.OutputPara(element, (BuiltInParameter)(-1140121));
			if (height.Equals(""))
			{
				height = "0.0";
			}
			entity.setEntHeight(System.Convert.ToDouble(height));

			// Example: on the fallback path with a height of "80", diameterM becomes 0.04.
			if (RevitPublicFun.IsAlmostEqual(diameterM, 0))
			{
				diameterM = System.Convert.ToDouble(height) / 2000.0;
			}

			//get level
			double startZ = RevitPublicFun.FeetConvert2Meter(start.Z);
			double endZ = RevitPublicFun.FeetConvert2Meter(end.Z);
			double lowZ = Math.Min(startZ, endZ);
			double highZ = Math.Max(startZ, endZ);
			double nLineAngleCos = RevitPublicFun.GetLineAngleCos(start, end);
			double preHei = lowZ;
			NGfc2Floor floor = NGFCFloorManager.FindFloorObject(preHei, false);
			int nLevelType = this.GetLevelType(element);

			// Level type 0 raises both heights by diameterM times the angle cosine, and type 2
			// lowers them; any other value leaves them unchanged. Example: with both ends at 3.2,
			// diameterM 0.05, cosine 1 and type 0, both become 3.25.
			switch (nLevelType)
			{
				case 0:
					preHei += diameterM * nLineAngleCos;
					highZ += diameterM * nLineAngleCos;
					break;
				case 2:
					preHei -= diameterM * nLineAngleCos;
					highZ -= diameterM * nLineAngleCos;
					break;
			}

			//set z
			double d = preHei - floor.getStructuralElevation();
			entity.setStartPtTopElev(RevitWriter.WriteElev(d));
			d = highZ - floor.getStructuralElevation();
			entity.setEndPtTopElev(RevitWriter.WriteElev(d));
			entity.setLevelType(nLevelType);
			entity.setType(RevitWriter.WriteString(((int)ltype).ToString()));
			return entity;
		}

		protected override int exportElement(NGfc2Entity entity)
		{
			return GfcWeakCurrentPipeEdo2ElementMap.FindEdoElement(entity);
		}

		public override void ClearEdoMap()
		{
			GfcWeakCurrentPipeEdo2ElementMap.Clear();
		}


	}

}
