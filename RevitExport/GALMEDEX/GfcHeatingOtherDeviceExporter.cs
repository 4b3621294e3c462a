/*
 * Builds an entity for heating equipment of the other category and writes it through
 * GfcHeatingOtherDeviceEdo2ElementMap, which merges equal devices. createEntity accepts any
 * non-null element. It sets the name, class, standard and system type, a self height of 0, and the
 * elevation above the floor's structural level. With no insertion point it reads the element's
 * location point.
 */
using System;
using Revit2GFCModel;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
    class GfcHeatingOtherDeviceExporter : GfcPointEntityExporter
    {
        public override string NORMERIXType
        {
            get { return "设备(暖)"; }
        }
        public GfcHeatingOtherDeviceExporter()
        {
 
        }
        protected override NGfc2Entity createEntity(Element element)
        {
            // Only a null element is rejected; no family-instance check is made here.
            if (element == null)
                return null;
            NGfc2HeatingOtherDevice heatingDevice = new NGfc2HeatingOtherDevice();
            heatingDevice.setName(RevitWriter.WriteString(element.Name));
            heatingDevice.setOwnerID(element.Id.IntegerValue);
            // When no sub-type is found, the element name serves as the class.
            string classname = GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(classname))
            {
                heatingDevice.setClass(RevitWriter.WriteString(classname));
            }
            else
                heatingDevice.setClass(RevitWriter.WriteString(element.Name));
            heatingDevice.setDescription(RevitWriter.WriteString(""));
            var box = element.get_BoundingBox(null);
            if (box != null)
            {
                Convert.ToInt32(Math.Abs(box.Max.Z - box.Min.Z) * ProjectSetting.LinearScale);
            }
            // Self height is 0 for every device, so equal devices in the map match on name,
            // standard and class.
            heatingDevice.setSelfHeight(0);
            double devElev = 0.0;
            // With an insertion point, the floor is located by its Z in metres (feet × 0.3048) and
            // the elevation is that height minus the floor's structural elevation.
            if (InsertPt != null)
            {
                NGfc2Floor gfcFloor = NGFCFloorManager.FindFloorObject(InsertPt.Z * 0.3048, false);
                devElev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z) - gfcFloor.getStructuralElevation();
            }
            else
            {
                // Without an insertion point, the element's location is read as a point for both
                // the floor and the height.
                NGfc2Floor gfcFloor = NGFCFloorManager.FindFloorObject(element, false);
                devElev = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z) - gfcFloor.getStructuralElevation();
            }

            heatingDevice.setDevElev(RevitWriter.WriteElev(devElev));
            heatingDevice.setStander(RevitWriter.WriteString(element .Name));
            string systemType = RevitPublicFun.GetParameterValueByName(element, "系统类型");
            heatingDevice.setSystemType(RevitWriter.WriteString(systemType));
            return heatingDevice;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcHeatingOtherDeviceEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcHeatingOtherDeviceEdo2ElementMap.Clear();
        }
    }
}
