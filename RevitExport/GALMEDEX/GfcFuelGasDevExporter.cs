/*
 * Builds a fuel gas appliance entity from a family instance and writes it through
 * GfcFuelGasDevEdo2ElementMap, which merges equal devices. createEntity sets the name, class,
 * standard and the system classification parameter. It also sets the device elevation as the
 * element's height in metres minus the structural elevation of the floor at that height.
 */
using System.Windows.Forms;
using Revit2GFCModel;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
    class GfcFuelGasDevExporter : GfcPointEntityExporter
    {
        public GfcFuelGasDevExporter() 
        {
 
        }

        /// <summary>
        /// 构件名称
        /// </summary>
        public override string NORMERIXType
        {
            get { return "燃气器具(暖)"; }
        }
        protected override NGfc2Entity createEntity(Element element)
        {
            // Elements that are not family instances produce no entity.
            if (!(element is FamilyInstance))
                return null;
            NGfc2FuelGasDevice heatingDevice = new NGfc2FuelGasDevice();

            heatingDevice.setOwnerID(element.Id.IntegerValue);
            heatingDevice.setDescription(RevitWriter.WriteString(""));
            heatingDevice.setName(RevitWriter.WriteString(element.Name));
            // When no sub-type is found, the element name serves as the class.
            string classname = GetSubNormerixType(GfcExporter.CurData , element);
            if (!string.IsNullOrEmpty(classname))
            {
                heatingDevice.setClass(RevitWriter.WriteString(classname));
            }
            else
                heatingDevice.setClass(RevitWriter.WriteString(element.Name));
            // The standard is the element name, the same value as the entity name.
            heatingDevice.setStander(RevitWriter.WriteString(element .Name));
            string systemClassify = RevitPublicFun.GetParameterValueByName(element, "系统分类");
            heatingDevice.setSystemType(RevitWriter.WriteString(systemClassify));
            double devElev = 0.0;
            // With an insertion point, the floor is found from its Z in metres (feet × 0.3048) and
            // the elevation is measured from that floor's structural level.
            if(InsertPt!=null)
            {
                NGfc2Floor gfcFloor = NGFCFloorManager.FindFloorObject(InsertPt.Z * 0.3048, false);
                devElev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z) - gfcFloor.getStructuralElevation();
            }
            else
            {
                // Without an insertion point, both the floor and the height come from the
                // element's own location point.
                NGfc2Floor gfcFloor = NGFCFloorManager.FindFloorObject(element, false);
                devElev = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z) - gfcFloor.getStructuralElevation();
            }
            heatingDevice.setDevElev(RevitWriter.WriteElev(devElev));
            return heatingDevice;
        }

        /// <summary>
        /// Equal devices resolve to one written index through the map.
        /// </summary>
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcFuelGasDevEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcFuelGasDevEdo2ElementMap.Clear();
        }
    }
}
