/*
 * Reads finish-layer data and host relationships for floor, roof and ceiling elements.
 * GetFloorSurfaceInfo sums the compound-structure layers on one side of the core into a
 * SurfaceInfo. GetHostFloor narrows the slabs tagged 现浇板 to those whose bounding boxes meet the
 * element's, then FilterHostFloor returns the first candidate whose vertical range overlaps the
 * element's, using points from FaceUtils.GetSlabFacePoint. GetSlabTickness and
 * IsSlabAbnormitySolid judge whether a slab's geometry is simple, while GetTopFaces returns the
 * top faces themselves.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel;
using Revit2GFCCore;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 现浇板操作
    /// </summary>
    public partial class DORLETORSlabOperation
    {
        #region 取得内外表面URL列表
        /// <summary>
        /// 取得内外表面URL列表
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static List<SurfaceInfo> GetFloorSurfaceInfo(Element elem, bool bInterior = false)
        {
            // The back surface is always a ceiling; the front style depends on whether the element
            // is a Floor or a RoofBase, and any other element leaves the structure null and yields
            // an empty list.
            CompoundStructure cout = null;
            SurfaceInfo SurfaceInfoFront = new SurfaceInfo();
            SurfaceInfo SurfaceInfoBack = new SurfaceInfo();
            SurfaceInfoBack.Style = SurfaceType.eCeiling;
            if (elem is Floor)
            {
                SurfaceInfoFront.Style = SurfaceType.eFloorFinish;
                cout = (elem as Floor).FloorType.GetCompoundStructure();
            }

            if (elem is RoofBase)
            {
                SurfaceInfoFront.Style = SurfaceType.Roof;
                cout = (elem as RoofBase).RoofType.GetCompoundStructure();
            }

            List<SurfaceInfo> listSurfaceInfo = new List<SurfaceInfo>();
            if (cout == null)
            {
                return listSurfaceInfo;
            }

            IList<CompoundStructureLayer> listLayers = cout.GetLayers();
            // Only one side is read per call: bInterior sums the layers after the last core layer
            // into the back surface, otherwise the layers before the first core layer go to the
            // front. For example layers [finish 0.05, core 0.5, plaster 0.02] give a front
            // thickness of 0.05, or a back thickness of 0.02 with bInterior.
            if (bInterior)
            {
                int nCoreFirst = cout.GetLastCoreLayerIndex();
                for (int i = listLayers.Count - 1; i > nCoreFirst; i--)
                {
                    CompoundStructureLayer layer = listLayers[i];
                    SurfaceInfoBack.Thickness += layer.Width;
                    // The name comes from the first layer, walking from the outermost layer toward
                    // the core, whose material is found in the document; later layers only add
                    // thickness.
                    if (string.IsNullOrEmpty(SurfaceInfoBack.Name))
                    {
                        ElementId ei = layer.MaterialId;
                        if (ei != ElementId.InvalidElementId)
                        {
                            Element layerMate = elem.Document.GetElement(ei);
                            if (layerMate != null)
                            {
                                SurfaceInfoBack.Name = layerMate.Name;
                            }
                        }
                    }

                }
            }
            else
            {
                int nCoreFirst = cout.GetFirstCoreLayerIndex();
                for (int i = 0; i < nCoreFirst; i++)
                {
                    CompoundStructureLayer layer = listLayers[i];
                    SurfaceInfoFront.Thickness += layer.Width;
                    if (string.IsNullOrEmpty(SurfaceInfoFront.Name))
                    {
                        ElementId ei = layer.MaterialId;
                        if (ei != ElementId.InvalidElementId)
                        {
                            Element layerMate = elem.Document.GetElement(ei);
                            if (layerMate != null)
                            {
                                SurfaceInfoFront.Name = layerMate.Name;
                            }
                        }
                    }

                }
            }

            //内/外没有面层也添加到set中
            if (SurfaceInfoFront.HasThickness() || SurfaceInfoBack.HasThickness())
            {
                // Only the side read in this call can have thickness, so the list holds at most
                // one entry; a side with thickness but no named material is named 空.
                if (SurfaceInfoFront.HasThickness())
                {
                    if (string.IsNullOrEmpty(SurfaceInfoFront.Name))
                    {
                        SurfaceInfoFront.Name = "空";
                    }
                    listSurfaceInfo.Add(SurfaceInfoFront);
                }
                if (SurfaceInfoBack.HasThickness())
                {
                    if (string.IsNullOrEmpty(SurfaceInfoBack.Name))
                    {
                        SurfaceInfoBack.Name = "空";
                    }
                    listSurfaceInfo.Add(SurfaceInfoBack);
                }

            }
            return listSurfaceInfo;
        }
        #endregion

        #region 获取底面标高点
        /// <summary>
        /// 获取板的宿主板
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static Element GetHostFloor(Element element, RevitData data)
        {
            //获取现浇板
            IList<Element> bEndElems = data.FilterElementByGLDType(new string[] { "现浇板" });
            // Ids of all slabs the data classifies as 现浇板; with none there is nothing to test.
            var eEndElementIds = bEndElems.Select(curEle => curEle.Id).ToList();
            if (eEndElementIds.Count == 0)
            {
                return null;
            }
            //1.获取过滤器，先不考虑z，质量提高。只要和板求交即可找到
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            Outline outLine = new Outline(box.Min, box.Max);
            // Candidates are slabs whose boxes intersect or lie inside the element's box, both
            // with a 0.1 tolerance in Revit internal units (feet); the union keeps each match
            // once.
            var filter = new BoundingBoxIntersectsFilter(outLine, 0.1);     //交
            var filter1 = new BoundingBoxIsInsideFilter(outLine, 0.1);      //内
            //2.过滤满足条件的板
            FilteredElementCollector collector =
                new FilteredElementCollector(element.Document, eEndElementIds)
                .WherePasses(filter);
            FilteredElementCollector collector2 =
              new FilteredElementCollector(element.Document, eEndElementIds)
              .WherePasses(filter1);
            collector = collector.UnionWith(collector2);
            int count = collector.Count();
            if (count < 1)
            {
                return null;
            }

            return FilterHostFloor(element, collector.ToElements());
        }
        /// <summary>
        /// 过滤满足条件的宿主板
        /// </summary>
        /// <param name="element"></param>
        /// <param name="listElems">已与element相交的板集合</param>
        /// <returns></returns>
        public static Element FilterHostFloor(Element element, IList<Element> listElems)
        {
            // The element's two face points are read with the default argument and with false; a
            // missing point leaves its value at double.MinValue.
            XYZ eBottom = FaceUtils.GetSlabFacePoint(element);
            double eBottomValue = double.MinValue;
            //只有存在底面时才取z
            if (eBottom != null)
            {
                eBottomValue = eBottom.Z;
            }

            XYZ eTop = FaceUtils.GetSlabFacePoint(element, false);
            double eTopValue = double.MinValue;
            if (eTop != null)
            {
                eTopValue = eTop.Z;
            }

            // Element and candidate are each reduced to a mid Z and a signed difference of their
            // two face Z values; the candidate is returned when the gap between mid Z values,
            // rounded to 4 places, is no larger than half the summed differences in absolute
            // value, i.e. their vertical ranges touch or overlap. Example: element points 0.0 and
            // 0.5 (difference -0.5, mid 0.25) and candidate 0.3 and 1.0 (difference -0.7, mid
            // 0.65) give 0.4 <= 0.6, a match.
            double eThick = eBottomValue - eTopValue;
            double eMidZ = (eBottomValue + eTopValue) / 2.0;
            foreach (Element curElem in listElems)
            {
                bool isOnOrUnderSlab = FaceUtils.JudgeSurfaceAndFloorProject(element, curElem);
                // The double negation passes only when JudgeSurfaceAndFloorProject returns true;
                // other candidates are skipped, and the first passing candidate in list order
                // wins.
                if (!isOnOrUnderSlab == false)
                {
                    double cBottomValue = double.MaxValue;
                    double cTopValue = double.MaxValue;
                    XYZ cBottom = FaceUtils.GetSlabFacePoint(curElem);       //获取curElem的底部面定位点
                    XYZ cTop = FaceUtils.GetSlabFacePoint(curElem, false);
                    if (cBottom != null)
                    {
                        cBottomValue = cBottom.Z;
                    }

                    if (cTop != null)
                    {
                        cTopValue = cTop.Z;
                    }

                    double cThick = cBottomValue - cTopValue;
                    double cmidZ = (cBottomValue + cTopValue) / 2.0;
                    var abs = Math.Abs(eMidZ - cmidZ);
                    abs = Math.Round(abs, 4);
                    if (abs <= Math.Abs(Math.Round((cThick + eThick) / 2.0, 4)))
                    {
                        return curElem;
                    }

                }


            }
            // Null when no candidate both passes the projection test and overlaps the element
            // vertically.
            return null;
        }

        /// <summary>
        /// 取得筏形C.T
        /// </summary>
        /// <returns></returns>
        public static Element FilterHostFloor(Element element, IList<Element> listElems, List<RevitData> listData)
        {
            XYZ eBottom = FaceUtils.GetSlabFacePoint(element);
            double eBottomValue = double.MinValue;
            //只有存在底面时才取z
            if (eBottom != null)
            {
                eBottomValue = eBottom.Z;
            }

            XYZ eTop = FaceUtils.GetSlabFacePoint(element, false);
            double eTopValue = double.MinValue;
            if (eTop != null)
            {
                eTopValue = eTop.Z;
            }

            double eThick = eBottomValue - eTopValue;
            double eMidZ = (eBottomValue + eTopValue) / 2.0;
            // Same vertical-overlap rule as the two-argument overload but with no projection test,
            // so the first candidate in list order whose range overlaps is returned.
            foreach (Element curElem in listElems)
            {

                RevitController.GetRevitData(listData, element);
                RevitController.GetRevitData(listData, curElem);
                double cBottomValue = double.MaxValue;
                double cTopValue = double.MaxValue;
                XYZ cBottom = FaceUtils.GetSlabFacePoint(curElem);       //获取curElem的底部面定位点
                XYZ cTop = FaceUtils.GetSlabFacePoint(curElem, false);
                if (cBottom != null)
                {
                    cBottomValue = cBottom.Z;
                }

                if (cTop != null)
                {
                    cTopValue = cTop.Z;
                }

                double cThick = cBottomValue - cTopValue;
                double cmidZ = (cBottomValue + cTopValue) / 2.0;
                var abs = Math.Abs(eMidZ - cmidZ);
                abs = Math.Round(abs, 4);
                if (abs <= Math.Abs(Math.Round((cThick + eThick) / 2.0, 4)))
                {
                    return curElem;
                }

            }
            return null;
        }
        #endregion

        #region 异形误判
        /// <summary>
        /// 板厚：顶面最高点与底面最低点的高差（bFaceSlab时减去内外面层）；取不到顶面或底面时返回-1
        /// </summary>
        public static double GetSlabTickness(Element element, bool bFaceSlab)
        {
            // Thickness is the Z of the default-argument point minus that of the false point; -1
            // marks a missing point, and IsSlabAbnormitySolid treats any negative value as
            // irregular.
            XYZ ptTop = FaceUtils.GetSlabFacePoint(element);
            XYZ ptBottom = FaceUtils.GetSlabFacePoint(element, false);
            if (ptTop == null || ptBottom == null)
            {
                return -1;
            }
            double thickness = ptTop.Z - ptBottom.Z;
            if (bFaceSlab)
            {
                // With bFaceSlab the exterior and interior layer thicknesses reported by FaceUtils
                // are subtracted from the geometric thickness.
                thickness -= FaceUtils.GetExteriorLayersThickness(element) + FaceUtils.GetInteriorLayersThickness(element);
            }
            return thickness;
        }

        /// <summary>
        /// 判断板是否误判为异形
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsSlabAbnormitySolid(Element element)
        {
            // Checks run in order and the first failure returns true: negative thickness, element
            // not a RoofBase, Ceiling or Floor, a non-planar top face, zero or several solids at
            // Fine detail, or one solid that SplitVolumes breaks into several volumes.
            if (GetSlabTickness(element, false) < 0)
            {
                return true;
            }
            //1.若不是板或屋顶，则为实体模型导出
            if (element is RoofBase || element is Ceiling || element is Floor)
            {
                HostObject hostPlate = element as HostObject;
                if (hostPlate == null)
                {
                    return true;
                }
                //2.判断顶部面是否存在非平面
                IList<Reference> topRefs = HostObjectUtils.GetTopFaces(hostPlate);
                IList<Face> facesTop = new List<Face>();
                GeometryObject gObject = null;
                Face face = null;
                //如果是异形板，TopFaces包含多个面
                foreach (Reference topRef in topRefs)
                {
                    // Top-face references that do not resolve to a Face are ignored rather than
                    // rejected.
                    gObject = element.GetGeometryObjectFromReference(topRef);
                    if (gObject is Face)
                    {
                        face = gObject as Face;
                        if (!(face is PlanarFace))
                        {
                            return true;
                        }
                        facesTop.Add(face);
                    }
                }
                //3.solid只能有一个，且不能拆分为多个体
                Options opt = new Options();
                opt.DetailLevel = ViewDetailLevel.Fine;
                GeometryElement geomElem = element.get_Geometry(opt);
                List<Solid> listSolid = new List<Solid>();
                // Only solids at the top level of the geometry are counted; geometry nested in a
                // GeometryInstance is not expanded here.
                foreach (GeometryObject obj in geomElem)
                {
                    if (obj is Solid)
                    {
                        listSolid.Add(obj as Solid);
                    }
                }
                if (listSolid.Count > 1 || listSolid.Count < 1)
                {
                    return true;
                }
                Solid curSolid = listSolid[0];
                if (SolidUtils.SplitVolumes(curSolid).Count > 1)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the resolved top faces of floors, roofs and ceilings with no planarity check;
        /// any other element gives an empty list.
        /// </summary>
        public static List<Face> GetTopFaces(Element element)
        {
            List<Face> faces = new List<Face>();
            //1.若不是板或屋顶，则为实体模型导出
            if (element is RoofBase || element is Ceiling || element is Floor)
            {
                IList<Reference> topRefs = HostObjectUtils.GetTopFaces(element as HostObject);
                GeometryObject gObject = null;

                //如果是异形板，TopFaces包含多个面
                foreach (Reference topRef in topRefs)
                {
                    gObject = element.GetGeometryObjectFromReference(topRef);
                    if (gObject is Face)
                    {
                        faces.Add(gObject as Face);
                    }
                }
            }
            return faces;
        }
        #endregion
    }
}
