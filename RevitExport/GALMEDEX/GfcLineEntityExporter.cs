/*
 * Exports a linear element as a section-line shape between the start and end points, and places
 * its entity on the floor at the lower end. The points come from the constructor or from Attach
 * and must be set before export. The dn field set by SetDN is stored here for derived exporters to
 * apply. GetLevelType turns the element's offset reference into the level code that
 * GfcPipeExporter uses for elevations.
 */
namespace RevitExport.GALMEDEX
{
    using System;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Plumbing;
    using braletor.objectbufnet;

    public class GfcLineEntityExporter : GfcEntityExporter
    {
        #region 类、析构函数

        public GfcLineEntityExporter()
        {
        }

        public GfcLineEntityExporter(XYZ startArgu, XYZ endArgu)
        {
            this.start = startArgu;
            this.end = endArgu;
        }

        #endregion 类、析构函数

        /// <summary>
        /// Diameter override; -1 means unset, and GfcPipeExporter then keeps the diameter read from
        /// the pipe parameter.
        /// </summary>
        protected int dn = -1;

        public void SetDN(int dDN)
        {
            this.dn = dDN;
        }

        public void Attach(XYZ startArgu, XYZ endArgu)
        {
            this.start = startArgu;
            this.end = endArgu;
        }

        #region 成员变量

        protected XYZ start;
        protected XYZ end;

        #endregion 成员变量

        #region 重载函数

        protected override int exportShape(Element element)
        {
            // Angle is fixed at 0, and width, left width and elevation are fixed at 1; only the
            // line from start to end depends on the element.
            NGfc2SectionLineShape shape = new NGfc2SectionLineShape();
            shape.setAngle(0);
            shape.setMirrorFlag(false);
            shape.setWidth(1);
            shape.setLeftWidth(1);
            shape.setE_S_Elevation(1);
            shape.setLocalCoordinate(RevitWriter.GetCoordinate3d());
            shape.setLine(RevitWriter.WriteLine2d(this.start, this.end));

            return RevitWriter.WriteEntity(shape);
        }

        protected override int exportEdo(Element element, NGfc2Entity entity)
        {
            if (element == null)
                return -1;

            double bottomZ = RevitPublicFun.FeetConvert2Meter(this.start.Z);
            double topZ = RevitPublicFun.FeetConvert2Meter(this.end.Z);
            double tempZ = Math.Min(bottomZ, topZ);
            // The floor is found at the lower of the two converted end heights, so a sloping pipe
            // running from 2 to 5 is placed on the floor found at 2.
            int floorIndex = NGFCFloorManager.FindFloor(tempZ, false);

            int edoIndex = RevitWriter.WriteEntity(entity);
            NGfc2RelAggregates rAgg = new NGfc2RelAggregates();
            rAgg.setRelatingObject(floorIndex);
            rAgg.addRelatedObjects(edoIndex);
            RevitWriter.WriteEntity(rAgg);
            this.edoIndex = edoIndex;
            return edoIndex;
        }

        public int GetLevelType(Element element)
        {
            int levelType = 1;
            // The display string of the offset reference parameter decides the code. "Top" gives
            // 0, "Bottom" gives 2, and "Middle" or any other text keeps the default 1. The element
            // must carry this parameter.
            string paraname = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_OFFSET_REFERENCE_TYPE);
            paraname = element.get_Parameter(BuiltInParameter.RBS_OFFSET_REFERENCE_TYPE).AsValueString();
            if (paraname.Equals("Middle"))//pipe:columnType = 1
                levelType = 1;
            else if (paraname.Equals("Bottom")) //pipe:columnType = 2
                levelType = 2;
            else if (paraname.Equals("Top"))
                levelType = 0;
            return levelType;
        }

        #endregion 重载函数
    }
}
