/*
 * Exports a door as a GfcPointDoor point shape through WallDecorateBase. createElement looks up
 * the element's Revit data for its transform and fills the section, writing the insert point and
 * width back through ref. It then sets the frame values, height above floor and the
 * oblique-with-wall flag.
 */
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.ModelWraper;
using Floor = Revit2GFCModel.Floor.GFloor;
using Revit2GFCCore;

namespace RevitExport.FENSALIX
{
    public class GfcPointDoorExporter : WallDecorateBase<GfcPointDoor, NGfc2SectionPointShape>
    {
        public GfcPointDoorExporter(GfcModelExporter exporter)
            : base(exporter)
        {
            
        }

        protected override void createElement(Element element, Floor gFloor)
        {
            var revitData = RevitController.GetRevitData(m_ModelExporter.ListData, element);

            this.m_GfcElement.setSection(this.GetSection(element, ref m_InsertPt,ref m_Width, revitData.Transform,false));//门的形体需要做镜像处理
            // Frame thickness and frame offset are exported as zero for every door.
            this.m_GfcElement.setFrameThickness(0);
            this.m_GfcElement.setFrameOffset(0);
            this.m_GfcElement.setAboveFloorHeight(this.GetHeight());
            this.m_GfcElement.setObliqueWithWall(true);
        }
    }
}
