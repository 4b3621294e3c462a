/*
 * Locates the slab that hosts an element and classifies slab-like hosts. GetHostFloor narrows the
 * model's slabs of one NORMERIX type to those whose bounding boxes meet the element's box.
 * FilterHostFloor then returns the first candidate whose vertical extent overlaps or touches the
 * element's, using top and bottom face points from FaceUtils. IsSlabAbnormitySolid flags floors,
 * roofs and ceilings that are not one plain planar-topped solid, and GetTopFaces turns such hosts'
 * top-face references into faces.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Revit2GFCCore;
using RevitGeometryUtil;

namespace Revit2GFCOperation
{
    public partial class DORLETORSlabOperation
    {
        //找到一楼板
        public static Element GetHostFloor(Element element, RevitData data)
        {
            // Ids of the elements that RevitData reports under the listed type; if there are none,
            // the search ends with null.
            List<ElementId> listFloor = data.FilterElementByNORMERIXType(new string[] { "现浇板" }).Select(curEle => curEle.Id).ToList();
            if (listFloor.Count < 1) return null;
            BoundingBoxXYZ bbox = element.get_BoundingBox(null);
            Outline outline = new Outline(bbox.Min, bbox.Max);
            // Both filters use the element's model bounding box with a 0.1 tolerance. The union of
            // boxes that intersect it and boxes inside it, limited to the slab ids, forms the
            // candidate set.
            BoundingBoxIsInsideFilter boundingBoxIsInsideFilter = new BoundingBoxIsInsideFilter(outline, .1);
            BoundingBoxIntersectsFilter boundingBoxIntersectsFilter = new BoundingBoxIntersectsFilter(outline, .1);
            FilteredElementCollector collector = new FilteredElementCollector(element.Document, listFloor).WherePasses(boundingBoxIntersectsFilter);
            FilteredElementCollector collectorTemp = new FilteredElementCollector(element.Document, listFloor).WherePasses(boundingBoxIsInsideFilter);
            collector=collector.UnionWith(collectorTemp);
            if(collector.Count()<1)  return null;
            return FilterHostFloor(element, collector.ToElements());
        }
        /// <summary>
        /// A missing top or bottom point falls back to double.MinValue for the element and to
        /// double.MaxValue for a candidate.
        /// </summary>
        public static Element FilterHostFloor(Element element, IList<Element> listElems)
        {
            XYZ ptTop = FaceUtils.GetSlabFacePoint(element);
            double topHeight = double.MinValue;
            if(ptTop!=null)
            {
                topHeight = ptTop.Z;
            }

            XYZ ptBottom = FaceUtils.GetSlabFacePoint(element, false);
            double bottomHeight = double.MinValue;
            if (ptBottom != null)
            {
                bottomHeight = ptBottom.Z;
            }


            double elemThick = topHeight - bottomHeight;
            double elemAverageHeigth = (topHeight + bottomHeight) / 2;
            // Candidates that fail FaceUtils.JudgeSurfaceAndFloorProject are skipped before any
            // height test.
            foreach (Element elem in listElems)
            {
                // 先判断是否 在平面上有相连的地方
                if (!FaceUtils.JudgeSurfaceAndFloorProject(element, elem)) continue;
                double objTopHeight = double.MaxValue;
                double objBottomHeight = double.MaxValue;
                ptTop = FaceUtils.GetSlabFacePoint(elem);
                if (ptTop != null)
                {
                    objTopHeight = ptTop.Z;
                }

                ptBottom = FaceUtils.GetSlabFacePoint(elem, false);
                if (ptBottom != null)
                {
                    objBottomHeight = ptBottom.Z;
                }

                double objElemThick = objTopHeight - objBottomHeight;
                double objElemAverageHeigth = (objTopHeight + objBottomHeight) / 2;

                // Two vertical ranges overlap or touch when the distance between their midpoints
                // is at most half their combined thickness, with both sides rounded to four
                // decimals. For example, an element spanning 2.8 to 3.0 (mid 2.9, thickness 0.2)
                // and a slab spanning 3.0 to 3.2 (mid 3.1, thickness 0.2) give 0.2 ≤ 0.2, so the
                // slab is returned. The first match in list order wins.
                if (Math.Abs(Math.Round(Math.Abs(elemAverageHeigth - objElemAverageHeigth), 4)) <= Math.Abs(Math.Round((elemThick + objElemThick) / 2, 4)))
                {
                    return elem;
                }
            }

            return null;
        }

        /// <summary>
        /// Applies the same height-overlap test as the other overload but without the projection
        /// check, so candidates are judged by height alone.
        /// </summary>
        public static Element FilterHostFloor(Element element, IList<Element> listElems, List<RevitData> listData)
        {
            XYZ ptTop = FaceUtils.GetSlabFacePoint(element);
            double topHeight = double.MinValue;
            if (ptTop != null)
            {
                topHeight = ptTop.Z;
            }

            XYZ ptBottom = FaceUtils.GetSlabFacePoint(element, false);
            double bottomHeight = double.MinValue;
            if (ptBottom != null)
            {
                bottomHeight = ptBottom.Z;
            }


            double elemThick = topHeight - bottomHeight;
            double elemAverageHeigth = (topHeight + bottomHeight) / 2;
            foreach (Element elem in listElems)
            {
                RevitController.GetRevitData(listData, element);
                RevitController.GetRevitData(listData, elem);
                double objTopHeight = double.MaxValue;
                double objBottomHeight = double.MaxValue;
                ptTop = FaceUtils.GetSlabFacePoint(elem);
                if (ptTop != null)
                {
                    objTopHeight = ptTop.Z;
                }

                ptBottom = FaceUtils.GetSlabFacePoint(elem, false);
                if (ptBottom != null)
                {
                    objBottomHeight = ptBottom.Z;
                }

                double objElemThick = objTopHeight - objBottomHeight;
                double objElemAverageHeigth = (objTopHeight + objBottomHeight) / 2;

                if (Math.Abs(Math.Round(Math.Abs(elemAverageHeigth - objElemAverageHeigth), 4)) <= Math.Abs(Math.Round((elemThick + objElemThick) / 2, 4)))
                {
                    return elem;
                }
            }

            return null;
        }

        /// <summary>
        /// 判断楼板是否是异型
        /// 用于判断楼板是从拷贝还是从原生那里过来
        /// </summary>
        /// <param name="element">镜像的楼板</param>
        /// <returns></returns>
        public static bool IsSlabAbnormitySolid(Element element)
        {
            // A negative thickness from GetSlabTickness counts as abnormal before the element type
            // is checked.
            if (GetSlabTickness(element, false) < 0) return true;


            if (element is RoofBase || element is Ceiling || element is Floor)
            {
                HostObject hostObj = element as HostObject;
                if (hostObj == null)
                {
                    return true;
                }

                IList<Face> topFaces = new List<Face>();

                // Any non-planar face among the host's top faces makes the slab abnormal.
                foreach (Reference refer in HostObjectUtils.GetTopFaces(hostObj))
                {
                    GeometryObject gobj = element.GetGeometryObjectFromReference(refer);
                    if (gobj is Face)
                    {

                        Face face = gobj as Face;
                        //平面
                        if (!(face is PlanarFace))
                        {
                            return true;
                        }

                        topFaces.Add(face);
                    }
                }

                Options options = new Options() { DetailLevel = ViewDetailLevel.Fine };
                GeometryElement geomElem = (element).get_Geometry(options);

                List<Solid> solids = new List<Solid>();
                // Only top-level Solid objects in the Fine geometry are counted. Anything other
                // than exactly one solid is treated as cut, and a single solid that SplitVolumes
                // breaks into several pieces is abnormal too.
                foreach (GeometryObject geomObj in geomElem)
                {
                    if (geomObj is Solid)
                    {
                        solids.Add(geomObj as Solid);
                    }
                }

                if (solids.Count > 1 || solids.Count < 1)
                {
                    //进行了切割
                    return true;
                }

                if (SolidUtils.SplitVolumes(solids[0]).Count > 1)
                {
                    //分割出多个体素
                    return true;
                }
            }
            else
            {
                // Elements other than floors, roofs and ceilings are always abnormal.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取楼板、屋面、天花板的顶面
        /// </summary>
        /// <param name="element">镜像的楼板</param>
        /// <returns></returns>
        public static List<Face> GetTopFaces(Element element)
        {
            // Top-face references are resolved to geometry and only Face objects are kept; other
            // element types return an empty list.
            List<Face> topFaces = new List<Face>();


            if (element is RoofBase || element is Ceiling || element is Floor)
            {
                foreach (Reference refer in HostObjectUtils.GetTopFaces(element as HostObject))
                {
                    GeometryObject gobj = element.GetGeometryObjectFromReference(refer);
                    if (gobj is Face)
                    {

                        Face face = gobj as Face;
                        topFaces.Add(face);
                    }
                }
            }

            return topFaces;
        }
    }
}
