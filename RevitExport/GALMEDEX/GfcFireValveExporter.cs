/*
 * Builds a fire valve or flange entity for a point element attached to a host pipe and writes it
 * through GfcFireValveEdo2ElementMap. Size, material and system values come from the element
 * itself. Connection type and insulation come from parent.Host, so the exporter needs its parent
 * set through the two-argument constructor. The pipe elevation is measured from the structural
 * level of the floor found at the parent's height.
 */
using System;
using Revit2GFCModel;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
    class GfcFireValveExporter : GfcHostRelaionPointExporter
    {
        /// <summary>
        /// Case-insensitive match against the family name marks the element as a flange.
        /// </summary>
        const string FLANGE = "Flange";
        const string VALVE = "Valve";

        public override string NORMERIXType
        {
            get { return "Valve_Flange(Fire)"; }
        }



        public GfcFireValveExporter()
        {

        }
        /// <summary>
        /// Passes the host curve and host index to the base class, which supplies the parent used
        /// in createEntity.
        /// </summary>
        public GfcFireValveExporter(MEPCurveExtend element , int host):base(element,host)
	    {

	    }
        protected override NGfc2Entity createEntity(Element element)
        {
            NGfc2FireValve fireValve = new NGfc2FireValve();
            fireValve.setOwnerID(element.Id.IntegerValue);
            fireValve.setName(RevitWriter.WriteString(element.Name));
            fireValve.setDescription(RevitWriter.WriteString(""));
            // When no sub-type is found, the element name serves as the class.
            string classname = GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(classname))
            {
                fireValve.setClass(RevitWriter.WriteString(classname));
            }
            else
                fireValve.setClass(RevitWriter.WriteString(element.Name));
            string material = RevitPublicFun.GetParameterValueByName(element , "Valve Material");
            fireValve.setMaterial(RevitWriter.WriteString(material));
            string stander = RevitPublicFun.GetParameterValueByName(element, "Nominal Diameter");
            fireValve.setStander(RevitWriter.WriteString(stander));
            // Connection type, insulation type and thickness come from the host pipe, not from the
            // valve.
            string linkType = RevitPublicFun.GetParameterValueByName(parent.Host, "Connection Type");
            fireValve.setLinkType(RevitWriter.WriteString( linkType) );
            string systemType = RevitPublicFun.GetParameterValueByName(element, "System Type");
            fireValve.setSystemType(RevitWriter.WriteString(systemType));
            string protectType = RevitPublicFun.GetParameterValueByName(parent.Host, "Insulation Type");
            fireValve.setProtectLayerMaterial(RevitWriter.WriteString(protectType));
            // The same insulation type fills both the protect-layer material and the protect
            // material.
            fireValve.setProtectMaterial(RevitWriter.WriteString(protectType));
            string insulationThickness = RevitPublicFun.GetParameterValueByName(parent.Host, "Insulation Thickness");
            fireValve.setProtectThickness(Convert.ToDouble(insulationThickness));
            FamilyTag familyTag = RevitModel.Family(element);
            string type = "0";
            // Type is "1" when the family name contains "Flange" in any letter case, e.g. "Gate
            // FLANGE 80". Otherwise, including when there is no family, it is "0".
            if (familyTag != null && familyTag.Name.IndexOf(FLANGE, StringComparison.OrdinalIgnoreCase) >= 0)
                type = "1";
            fireValve.setType(RevitWriter.WriteString(type));
            // The floor is chosen from the parent's Z converted from feet to metres (× 0.3048).
            NGfc2Floor floor = NGFCFloorManager.FindFloorObject(GetParentZ(element) * 0.3048, false);
            // The elevation uses the insertion point's Z scaled by ProjectSetting.LinearScale and
            // divided by 1000, minus the floor's structural elevation.
            double pipeDevElev = GetInsetPt(element).Z * ProjectSetting.LinearScale / 1000.0 -floor.getStructuralElevation();
            fireValve.setPipeDevElev(RevitWriter.WriteElev(pipeDevElev));
            return fireValve;
        }
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcFireValveEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcFireValveEdo2ElementMap.Clear();
        }

    }
}
