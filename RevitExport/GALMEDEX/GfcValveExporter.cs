/*
 * Exports valves and flanges that sit on a host curve as NGfc2Valve entities, reusing the
 * host-relative placement of GfcHostRelaionPointExporter. createEntity reads name, class, material
 * and nominal diameter from the element, and system type and insulation from the parent's host. It
 * also marks flange families and computes an elevation relative to the floor at the parent's
 * height. exportElement and ClearEdoMap go through GfcValveEdo2ElementMap, so equal valves are
 * written once until the map is cleared.
 */
using Revit2GFCModel;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

namespace RevitExport.GALMEDEX
{
    class GfcValveExporter : GfcHostRelaionPointExporter
    {
        private const String FLANGE = "Flange";
        private const String VALVE = "Valve";
        public override string NORMERIXType
        {
            get
            {
                return "Valve_Flange(PS)";
            }
        }
        #region Constructor
        public GfcValveExporter() : base() { }
        public GfcValveExporter(MEPCurveExtend element, int host) : base(element, host) { }
        #endregion

        #region Create Entity
        protected override NGfc2Entity createEntity(Element element)
        {
            if (element == null) return null;

            NGfc2Valve valve = new NGfc2Valve();
            valve.setName(RevitWriter.WriteString(element.Name));
            valve.setOwnerID(element.Id.IntegerValue);
            valve.setDescription(RevitWriter.WriteString(""));

            // Class is the sub-type found for the element, or the element name when that is null
            // or empty.
            string strsubType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(strsubType))
            {
                valve.setClass(RevitWriter.WriteString(strsubType));
            }
            else
            {
                valve.setClass(RevitWriter.WriteString(element.Name));
            }

            //管道配件材质
            string strValveMaterial = RevitPublicFun.GetParameterValueByName(element, "Valve Material");
            valve.setMaterial(RevitWriter.WriteString(strValveMaterial));


            //防腐层材料，这个map中没有
            valve.setAnticorrosiveType(RevitWriter.WriteString(""));

            //公称直径
            string strNominalDiameter = RevitPublicFun.GetParameterValueByName(element, "Nominal Diameter");
            valve.setStander(RevitWriter.WriteString(strNominalDiameter));

            //连接方式，用revit的PanelName/TableName・ContactCode的PanelName分隔符作为连接方式
            valve.setLinkType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 2)));

            //系统类型
            string strSystemType = "";
            // With no parent, system type and insulation type are written empty and the thickness
            // as 0.0.
            if (parent != null)
            {
                strSystemType = RevitPublicFun.GetParameterValueByName(parent.Host, "System Type");
            }
            valve.setSystemType(RevitWriter.WriteString(strSystemType));

            //保护层材料和保护层
            string strInsulationType = "";
            if (parent != null)
            {
                strInsulationType = RevitPublicFun.GetParameterValueByName(parent.Host, "Insulation Type");
            }
            valve.setProtectLayerMaterial(RevitWriter.WriteString(strInsulationType));
            valve.setProtectMaterial(RevitWriter.WriteString(strInsulationType));

            //保护层厚度
            string strInsulation = "0.0";
            if (parent != null)
            {
                strInsulation = RevitPublicFun.GetParameterValueByName(parent.Host, "Insulation Thickness");
            }
            valve.setProtectThickness(Convert.ToDouble(strInsulation));

            //附件类型：族名包含Flange时为法兰
            Revit2GFCModel.FamilyTag familyTag = Revit2GFCModel.RevitModel.Family(element);
            string strValveType = "0";
            // The match ignores case, so a family named "Gate FLANGE" gives type "1"; no family or
            // no match gives "0".
            if (familyTag != null && familyTag.Name.IndexOf(FLANGE, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                strValveType = "1";
            }
            valve.setType(RevitWriter.WriteString(strValveType));

            #region 阀类DevElev
            //查找父structureElevation楼层
            NGfc2Floor parentFloor = NGFCFloorManager.FindFloorObject(GetParentZ(element) * 0.3048);

            // The multiply and divide by 1000 cancel, leaving Z times 0.3048 minus the floor's
            // structural elevation. An inserted Z of 10 feet over a floor at 3.0 gives 0.048.
            double valvHeight = GetInsetPt(element).Z * 0.3048 * 1000.0 / 1000 - parentFloor.getStructuralElevation();
            valve.setPipeDevElev(RevitWriter.WriteElev(valvHeight));
            #endregion

            return valve;
        }

        /// <summary>
        /// Returns the index of an earlier equal valve when one is already in the map, otherwise
        /// writes this one.
        /// </summary>
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcValveEdo2ElementMap.FindEdoElement(entity);
        }
        #endregion

        public override void ClearEdoMap()
        {
            GfcValveEdo2ElementMap.Clear();
        }
    }

}
