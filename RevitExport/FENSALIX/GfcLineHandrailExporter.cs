/*
 * Exports a Revit railing as section-line handrail elements, one per path curve. export takes the
 * path of the top rail, or of the railing itself when there is no top rail. For each curve it
 * stores the curve in m_Curve, runs the inherited export and concatenates the returned ids.
 * createElement sets height, sections and bottom elevations, which GetBottomElev derives from
 * m_Curve. createShape writes m_Curve as a 2D line or arc. Section sizes are parsed from the
 * display strings of the type's profile parameters.
 */
using braletor.objectbufnet;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using RevitGeometryUtil;
namespace RevitExport.FENSALIX
{
    public class GfcLineHandrailExporter : GfcEntityExporter<GfcLineHandrail, NGfc2SectionLineShape>
    {
        /// <summary>
        /// The curve currently being exported. export assigns it before each base.export call
        /// because GetBottomElev and createShape both read it.
        /// </summary>
        Curve m_Curve;
        /// <summary>
        /// Floor-relative bottom elevations of the current curve's ends, filled by GetBottomElev.
        /// An early return there leaves the previous curve's values in place.
        /// </summary>
        double m_StartBottomElev;
        double m_EndBottomElev;

        public GfcLineHandrailExporter(GfcModelExporter exporter) : base(exporter)
        {
        }

        protected override List<int> export(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            List<int> intList = new List<int>();
            List<Curve> curveList = GetRailCurve(element);
            foreach (Curve curve in curveList)
            {
                m_Curve = curve;
                // Curves shorter than 1 in Revit internal units produce no element.
                if (m_Curve.Length<1)
                {
                    continue;
                }
                intList.AddRange(base.export(element, gFloor));
            }
            return intList;
        }

        /// <summary>
        /// Reads path curves from the top rail when the railing has one, otherwise from the railing
        /// itself. Any failure, including a null reference when the element is not a Railing, is
        /// replaced by an exception saying the railing has no top rail.
        /// </summary>
        private List<Curve> GetRailCurve(Element element) {
            try
            {
                Railing railing = element as Railing;
                TopRail topRail = element.Document.GetElement(railing.TopRail) as TopRail;

                IList<Curve> crvs = new List<Curve>();
                if (topRail == null)
                {
                    crvs = railing.GetPath();
                }
                else {
                    crvs = topRail.GetPath();
                }
                return crvs.ToList();
            }
            catch
            {
                throw new Exception("栏杆扶手没有顶部扶栏");
            }
        }

        /// <summary>
        /// 创建构件
        /// </summary>
        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            // Any exception in this block becomes a generic exception saying the railing cannot be
            // exported. A non-Railing element returns early and sets no attributes.
            try
            {
                double height= 0;
                Railing railing = element as Railing;
                if (railing == null)
                {
                    return;
                }
                RailingType rType = element.Document.GetElement(railing.GetTypeId()) as RailingType;
                if (rType != null)
                {
                    // 顶部扶栏高度
                    Parameter topRailingHeightpara = rType.get_Parameter(BuiltInParameter.RAILING_HANDRAIL_HEIGHT);
                    // The type's handrail-height parameter takes precedence and TopRailHeight is
                    // the fallback. height stays 0 when the type is missing.
                    height = topRailingHeightpara != null ? topRailingHeightpara.AsDouble() : rType.TopRailHeight;
                }

                GetBottomElev(element, gFloor);

                m_GfcElement.setHandRailType(NGfc2HandRailType.HANDRAIL_NORMAL);

                m_GfcElement.setMaterial(GfcCommonExporter.ExportString(m_ModelExporter.Writer, ""));

                // Each helper returns -1 for a missing or unrecognised profile, and -1 leaves that
                // section unset.
                int parafid = GetParapetSection(rType);
                int hfid = GetHandrailSection(rType);
                if (parafid != -1)
                {
                    m_GfcElement.setParapetSection(parafid);
                }
                if (hfid != -1)
                {
                    m_GfcElement.setHandrailSection(hfid);
                }

                //默认换算成毫米
                m_GfcElement.setHeight(Math.Round(height * ExportUtils.MMSCALE, 0));
                // The distance is fixed at 200 whatever the type says.
                m_GfcElement.setDistance(200);
                m_GfcElement.setStartPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_StartBottomElev, "层底标高"));
                m_GfcElement.setEndPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_EndBottomElev, "层底标高"));
            }
            catch {
                throw new Exception("栏杆扶手无法导出");
            }
        }

        /// <summary>
        /// Computes each end's bottom elevation relative to gFloor.Elevation, scaling Z by
        /// ExportUtils.MSCALE. It changes nothing when the element is not a Railing or its type is
        /// missing.
        /// </summary>
        private void GetBottomElev(Element element,Revit2GFCModel.Floor.GFloor gFloor) {
            Railing railing = element as Railing;
            if (railing == null){
                return;
            }
            RailingType rType = element.Document.GetElement(railing.GetTypeId()) as RailingType;
            if (rType == null){
                return;
            }
             //顶部扶栏高度
            double height = rType.TopRailHeight;

            if (element.Document.GetElement(railing.TopRail) == null)
            {
                    // Without a top rail, both ends take the bounding box's lowest Z and so get
                    // equal values. The curve's own end Z values are used only when there is no
                    // bounding box.
                    BoundingBoxXYZ bbox=element.get_BoundingBox(null);
                if (bbox!=null)
                {
                    m_StartBottomElev = bbox.Min.Z *ExportUtils.MSCALE - gFloor.Elevation;
                    m_EndBottomElev =(bbox.Min.Z*ExportUtils.MSCALE )- gFloor.Elevation;
                    return;
                }
                m_StartBottomElev = m_Curve.GetEndPoint(0).Z * ExportUtils.MSCALE - gFloor.Elevation;
                m_EndBottomElev = m_Curve.GetEndPoint(1).Z * ExportUtils.MSCALE - gFloor.Elevation;
                return;
            }
            // With a top rail, TopRailHeight is subtracted from each end's Z before scaling. An
            // end at Z 10 with rail height 3 stores (10 − 3) × MSCALE minus the floor elevation.
            m_StartBottomElev = (m_Curve.GetEndPoint(0).Z - height)*ExportUtils.MSCALE - gFloor.Elevation;
            m_EndBottomElev = (m_Curve.GetEndPoint(1).Z - height) * ExportUtils.MSCALE - gFloor.Elevation;
        }

        /// <summary>
        /// 获取栏杆路径与 扶栏路径的距离
        /// </summary>
        /// <param name="element">栏杆类型</param>
        private double GetDistance(Element element)
        {
            //如果为空，使用默认值
            if (element == null)
            {
                return 110;
            }
            double distance = 0;
            Parameter para = element.get_Parameter(BuiltInParameter.RAILING_HANDRAIL_OFFSET_SPACING);
            distance = para != null ? double.Parse(para.AsValueString()) : 200;

            return distance;
        }

        /// <summary>
        /// Builds the parapet section from the handrail profile parameter. A string containing 圆形
        /// gives a circle with the parsed size as radius. One containing 正方形 gives a square with
        /// that size as height and width. Anything else, or a parse failure, returns -1.
        /// </summary>
        private int GetParapetSection(Element element)
        {
            try
            {
                NGfc2Section nGfc2Section = null;
                Parameter para = element.get_Parameter(BuiltInParameter.RAILING_HANDRAIL_PROFILE_PARAM);//扶栏截面类型

                if (para == null)
                {
                    return -1;
                }
                string strSection = para.AsValueString();
                // The size is the last space-separated token with m trimmed from both ends, so "圆形
                // 50mm" gives 50.
                double val = double.Parse(strSection.Split(' ').Last().Trim("mm".ToCharArray()));
                if (strSection.Contains("圆形"))
                {
                    nGfc2Section = new GfcCircleSection();
                    (nGfc2Section as GfcCircleSection).setRadius(val);
                }
                else if (strSection.Contains("正方形"))
                {
                    nGfc2Section = new GfcRectangleSection();
                    (nGfc2Section as GfcRectangleSection).setHeight(val);
                    (nGfc2Section as GfcRectangleSection).setWidth(val);
                }
                if (nGfc2Section == null) {
                    return -1;
                }
                return m_ModelExporter.Writer.WriteEntity(nGfc2Section);
            }
            catch {
                return -1;
            }
        }

        /// <summary>
        /// Works like GetParapetSection for the grip profile, but 矩形 selects the rectangle case and
        /// a size of the form AxB keeps only A.
        /// </summary>
        private int GetHandrailSection(Element element)
        {
            try
            {
                NGfc2Section nGfc2Section = null;
                Parameter para = element.get_Parameter(BuiltInParameter.RAILING_GRIP_PROFILE_PARAM);//扶栏截面类型
                if (para == null)
                {
                    return -1;
                }
                string strSection = para.AsValueString();
                // For "矩形 50x30mm" the token trims to 50x30, and cutting at the x leaves 50 for
                // both height and width.
                string val = strSection.Split(' ').Last().Trim("mm".ToCharArray());
                
                //尺寸为 长x宽 时，取x前面的值
                if (val.Contains("x")) {
                    val = val.Substring(0, val.IndexOf("x"));
                }
               

                //取高度为扶栏的宽度（作为控制宽度）.
                double doval = double.Parse(val);
                if (strSection.Contains("圆形"))
                {
                    nGfc2Section = new GfcCircleSection();
                    (nGfc2Section as GfcCircleSection).setRadius(doval);
                }
                else if (strSection.Contains("矩形"))
                {
                    nGfc2Section = new GfcRectangleSection();
                    (nGfc2Section as GfcRectangleSection).setHeight(doval);
                    (nGfc2Section as GfcRectangleSection).setWidth(doval);
                }
                if (nGfc2Section == null) {
                    return -1;
                }

                return m_ModelExporter.Writer.WriteEntity(nGfc2Section);
            }
            catch {
                return -1;
            }
        }


        /// <summary>
        /// 创建图形
        /// </summary>
        protected override List<NGfc2SectionLineShape> createShape(Element element, Transform transform)
        {
            // Writes one section-line shape for m_Curve in the coordinate system from
            // GetCoordinateId. Any failure, such as Arc.Create rejecting the points, becomes an
            // exception saying the curve is not supported.
            List<NGfc2SectionLineShape> shapes = new List<NGfc2SectionLineShape>();
            NGfc2SectionLineShape nline = new NGfc2SectionLineShape();
            try
            {
                Curve curve = m_Curve;
                // Other curve kinds are replaced by an arc through both endpoints and the point
                // from CurveUtils.GetCurveCenter, all flattened to Z 0. This way only lines and
                // arcs reach ExportCurve2d.
                if (!(m_Curve is Line) && !(m_Curve is Arc))
                {
                    var spt = new XYZ(m_Curve.GetEndPoint(0).X, m_Curve.GetEndPoint(0).Y, 0);
                    var ept = new XYZ(m_Curve.GetEndPoint(1).X, m_Curve.GetEndPoint(1).Y, 0);

                    var spt2 = CurveUtils.GetCurveCenter(m_Curve);
                    spt2 = new XYZ(spt2.X, spt2.Y, 0);

                    curve=Arc.Create(spt,ept,spt2);
                }
                m_GfcElement.setStartPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_StartBottomElev, "层底标高"));
                m_GfcElement.setEndPtBottomElev(GfcCommonExporter.ExportElev(m_ModelExporter.Writer, m_EndBottomElev, "层底标高"));
                nline.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, curve, transform));
                nline.setLocalCoordinate(m_ModelExporter.GetCoordinateId()); //给局部坐标系赋值
                shapes.Add(nline);
            }
            catch
            {
                throw new Exception("栏杆扶手的曲线暂不支持");
            }

            return shapes;
        }
    }
}
