/*
 * Builds a heating appliance entity from a family instance and writes it through
 * GfcHeatingDevEdo2ElementMap, which merges equal devices. Beyond name, class and standard, it
 * reads a centre-distance parameter found by partial name match as the subtract length, plus a
 * length and a system type. It sets the back-water style to 1 and measures the device elevation
 * from the structural level of the floor at the element's height.
 */
using System;
using System.Windows.Forms;
using Revit2GFCModel;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
    class GfcHeatingDevExporter : GfcPointEntityExporter
    {
        public GfcHeatingDevExporter() 
        {
 
        }
        /// <summary>
        /// 构件名称
        /// </summary>
        public override string NORMERIXType
        {
            get { return "供暖器具(暖)"; }
        }
        protected override NGfc2Entity createEntity(Element element)
        {
            // Elements that are not family instances produce no entity.
            if (!(element is FamilyInstance))
                return null;
            NGfc2HeatingDevice heatingDevice = new NGfc2HeatingDevice();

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
            heatingDevice.setStander(RevitWriter.WriteString(element .Name));
            // Uses a lookup by partial parameter name, so any parameter whose name contains this
            // text can supply the value.
            string centreDistance = RevitPublicFun.GetParameterValueByContainsName(element, "中心距");
            int subtractLength = 0;
            // Any value Convert.ToInt32 rejects, such as "12.5" or "abc", leaves the subtract
            // length at 0; a null string also gives 0.
            try
            {
                subtractLength = Convert.ToInt32(centreDistance);
            }
            catch 
            {
                subtractLength = 0;
            }
            heatingDevice.setSubtractLength(subtractLength);
            int length = 0;
            string strDripperLength = RevitPublicFun.GetParameterValueByName(element, "散热器长度");
            // TryParse sets length to 0 when the text is not a whole number.
            Int32.TryParse(strDripperLength, out length);
            heatingDevice.setLength(length);
            GfcEntityExporter.FindString(element.Name, 2);
            // Back-water style is set to 1 for every device.
            heatingDevice.setBackWaterStyle(1);
            string systemType = RevitPublicFun.GetParameterValueByName(element, "系统类型");
            heatingDevice.setSystemType(RevitWriter.WriteString(systemType));
            double devElev = 0.0;
            // With an insertion point, the floor comes from its Z in metres (× 0.3048); e.g. Z =
            // 20 ft is 6.096 m, and a structural elevation of 6.0 gives 0.096.
            if (InsertPt != null)
            {
                NGfc2Floor gfcFloor = NGFCFloorManager.FindFloorObject(InsertPt.Z * 0.3048, false);
                devElev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z) - gfcFloor.getStructuralElevation();
            }
            else
            {
                NGfc2Floor gfcFloor = NGFCFloorManager.FindFloorObject(element, false);
                devElev = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z) - gfcFloor.getStructuralElevation();
            }
            heatingDevice.setDevElev(RevitWriter.WriteElev(devElev));
            return heatingDevice;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcHeatingDevEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcHeatingDevEdo2ElementMap.Clear();
        }
    }
}
