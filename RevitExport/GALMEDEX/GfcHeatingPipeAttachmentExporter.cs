/*
 * Builds a heating pipe attachment entity for a point element on a host pipe and writes it through
 * GfcHeatingPipeAttachmentEdo2ElementMap. The standard comes from the element's nominal diameter
 * parameter, the link type from GfcEntityExporter.FindString on the element name, and the system
 * type is empty. The floor is chosen from the parent's height, and the pipe elevation is measured
 * from that floor's structural level.
 */
using Revit2GFCModel;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
    class GfcHeatingPipeAttachmentExporter : GfcHostRelaionPointExporter
    {


        /// <summary>
        /// 构件名称
        /// </summary>
        public override string NORMERIXType
        {
            get { return "管道附件(暖)"; }
        }
        public GfcHeatingPipeAttachmentExporter()
        {

        }
        /// <summary>
        /// Passes the host curve and host index to the base class, which provides the parent whose
        /// Z chooses the floor.
        /// </summary>
        public GfcHeatingPipeAttachmentExporter(MEPCurveExtend element, int host) : base(element, host) { }
        protected override NGfc2Entity createEntity(Element element)
        {
            // A null element produces no entity.
            if (element == null)
                return null;
            NGfc2HeatingPipeAttachment heatingDevice = new NGfc2HeatingPipeAttachment();
            heatingDevice.setName(RevitWriter.WriteString(element.Name));
            heatingDevice.setOwnerID(element.Id.IntegerValue);
            heatingDevice.setDescription(RevitWriter.WriteString(""));
            // When no sub-type is found, the element name serves as the class.
            string classname = GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(classname))
            {
                heatingDevice.setClass(RevitWriter.WriteString(classname));
            }
            else
                heatingDevice.setClass(RevitWriter.WriteString(element.Name));

            string standerdType = RevitPublicFun.GetParameterValueByName(element, "公称直径");
            heatingDevice.setStander(RevitWriter.WriteString( standerdType));
            heatingDevice.setSystemType(RevitWriter.WriteString(""));
            // Link type is whatever FindString returns for the element name with 1 as its second
            // argument.
            heatingDevice.setLinkType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
            // The floor is chosen from the parent's Z converted from feet to metres (× 0.3048),
            // not from the attachment's own point.
            NGfc2Floor floor = NGFCFloorManager.FindFloorObject(GetParentZ(element) * 0.3048, false);
            // The elevation takes the insertion point's Z times ProjectSetting.LinearScale divided
            // by 1000, minus the floor's structural elevation.
            double pipeDevElev = GetInsetPt(element).Z * ProjectSetting.LinearScale / 1000.0 - floor.getStructuralElevation();
            heatingDevice.setPipeDevElev(RevitWriter.WriteElev(pipeDevElev));
            return heatingDevice;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcHeatingPipeAttachmentEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcHeatingPipeAttachmentEdo2ElementMap.Clear();
        }

    }
}
