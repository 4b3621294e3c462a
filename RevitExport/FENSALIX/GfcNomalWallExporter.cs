/*
 * Exports Revit walls as GFC line-shaped elements and attaches what belongs on each wall: finishes
 * and insulation taken from the wall's own layers, split openings, and the decorations, doors,
 * windows and holes listed for it in the WallRelationShipCenter table. createShape stores the host
 * curve and four corner elevation ids in m_WallDecorateInfo. finalize hands that shared object to
 * every child exporter it creates, and the ids those exporters return collect in children.
 * Geometric tests decide whether an attached element really overlaps this wall segment in plan and
 * in height. Once all children are written, one NGfc2RelNests ties them to the first exported
 * entity id.
 */
#region Namespaces

using braletor.objectbufnet;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitExport.FENSALIX.Beam;
using RevitGeometryUtil;

#endregion // Namespaces

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Base for wall exporters. TGfcShape is built with Activator.CreateInstance, so it needs a
    /// public parameterless constructor and a setLine method for createShape to call by name.
    /// </summary>
    public abstract class GfcNomalWallExporter<TGfcElement, TGfcShape> : GfcEntityExporter<TGfcElement, TGfcShape>
        where TGfcElement : NGfc2Entity, ICloneable
        where TGfcShape : NGfc2Shape
    {
        #region Member Attributes

        /// <summary>
        /// Wall extent being exported. Its ActualCurve, corner points, Loop and Openings drive the
        /// shape, the elevations and every overlap test. createShape and finalize dereference it
        /// without a null check, so it must be set before export.
        /// </summary>
        public WallExtend Extend { get; set; }
        protected SurfaceInfo m_SurfaceInfo;
        /// <summary>
        /// Shared context for every child exporter: the host curve, the host element, the corner
        /// elevation ids and, during the surface loop in finalize, the current SurfaceInfo.
        /// </summary>
        protected WallDecorateInfo m_WallDecorateInfo;
        /// <summary>
        /// When true, finalize skips the wall's own layer surfaces and accepts attached insulation
        /// and finish walls from the attachment table instead. finalize sets it for family
        /// instances.
        /// </summary>
        protected bool bHasSurface = false;
        protected Curve m_WallCurve;

        /// <summary>
        /// Passed as HostOutFlag to the wall-face finish exporter and the dado exporter.
        /// </summary>
        protected bool OutFlag { get; set; }
        
        protected int m_BottomStId = -1;
        protected int m_BottomEndId = -1;
        protected int m_TopStId = -1;
        protected int m_TopEndId = -1;

        #endregion

        public GfcNomalWallExporter(GfcModelExporter exporter)
            : base(exporter, null)
        {
        }

        /// <summary>
        /// Ids returned by each child exporter during finalize; they become the related objects of
        /// the nesting relation.
        /// </summary>
        protected List<int> children = new List<int>();

        /// <summary>
        /// One line shape along the extend's actual curve; keeps the curve and the corner
        /// elevations for the finishes finalize writes.
        /// </summary>
        protected override List<TGfcShape> createShape(Element element, Transform transform)
        {
            // The decorate info is replaced on each call, so the exporters created in finalize
            // read this wall's curve, element and elevations.
            m_WallDecorateInfo = new WallDecorateInfo();
            m_WallDecorateInfo.HostCurve = Extend.ActualCurve;
            m_WallDecorateInfo.Wall = element;
            // Elevation ids are written only when all four corner points exist; otherwise they are
            // left unset here. Each one is the corner's Z times MSCALE minus the floor elevation,
            // which makes it relative to the floor.
            if (Extend.PtEndBottom != null && Extend.PtEndTop != null && Extend.PtStTop != null && Extend.PtStBottom != null)
            {
                m_WallDecorateInfo.BottomEndId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, Extend.PtEndBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
                m_WallDecorateInfo.BottomStId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, Extend.PtStBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
                m_WallDecorateInfo.TopEndId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, Extend.PtEndTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
                m_WallDecorateInfo.TopStId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, Extend.PtStTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            }
            // The shape type is generic, so it is built by reflection, and its line is set through
            // invokeMethod with the 2D curve id from ExportCurve2d.
            TGfcShape shape = (TGfcShape)Activator.CreateInstance(typeof(TGfcShape));
            invokeMethod(shape, "setLine", GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, Extend.ActualCurve, transform));
            return new List<TGfcShape> { shape };
        }
        
        protected override void finalize(Element element)
        {
            // Family-instance walls are marked as having a surface. This skips the layer loop
            // below and enables the insulation and finish cases in the attachment switch.
            if (element is FamilyInstance)
                bHasSurface = true;

            //处理保温层和墙面,创建一个GfcDecoration
            if (!bHasSurface && element is HostObject)
            {
                // Outer and inner surfaces, each turned to run the same way as the wall curve.
                var surfaceInfos = GetSurfaceInfos(element);
               
                foreach (var surfaceInfo in surfaceInfos)
                {
                  
                    // The child exporters receive only the element and m_WallDecorateInfo, so the
                    // current surface has to be stored on that object before each export.
                    m_WallDecorateInfo.SurfaceInfo = surfaceInfo;
                    // Finish surfaces go to the wall-face exporter; every other style is exported
                    // as insulation.
                    if (surfaceInfo.Style == SurfaceType.Finish)
                    {
                        ExportWallFaceFinish(element);
                    }
                    else
                    {
                        ExportInsulatingLayer(element);
                    }
                }
            }

            //处理洞口
            foreach (var item in Extend.Openings)
            {
                // Each split opening gets its own exporter, set up with the floor and the shared
                // wall info, and its ids are added to children.
                var exporters = new GfcPointOpeningExporter(m_ModelExporter);
                exporters.SplitOpening = item;
                exporters. SetFloor(m_Floor, null);
                exporters.SetWallInfo(m_WallDecorateInfo);
                children.AddRange(exporters.Export(element));
            }

            //处理附属构件
            if (WallRelationShipCenter.Instance().WallAttchElementTable.ContainsKey(element.UniqueId))
            {
                var countyId = new List<string>();
                // The loop iterates a copy, because the door, window and hole cases below replace
                // this wall's table entry while the loop is running.
                countyId.AddRange(WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId]);

                foreach (var uniqueId in countyId)
                {
                    // Ids with no matching RevitData are skipped.
                    RevitData revitData = RevitController.GetRevitData(m_ModelExporter.ListData, uniqueId);
                    if (revitData == null)
                        continue;
                    var allAttchEle = revitData.FilterElementByGLDType(new string[]
                    {
                        "保温层", "墙面", "墙裙", "踢脚", "门", "窗", "墙洞"
                    });
                    var curEle = revitData.Document.GetElement(uniqueId);
                    // The element is exported only if it still exists, is valid, and appears among
                    // its document's elements classed under one of the seven GLD type strings
                    // handled below.
                    if (curEle == null || !curEle.IsValidObject || !allAttchEle.Any(elem => elem != null && elem.IsValidObject && elem.UniqueId == curEle.UniqueId))
                        continue;

                    var gldType = revitData.GetGLDType(curEle);
                    // Inside a case, continue moves on to the next attached id. break ends the
                    // iteration the same way, because nothing follows the switch.
                    switch (gldType)
                    {
                        case "保温层":
                            {
                                // Attached insulation and finish walls are accepted only when
                                // bHasSurface is set, meaning the layer loop above did not run,
                                // and only for Wall elements.
                                if (!bHasSurface || !(curEle is Wall))
                                    continue;
                                Wall wall = curEle as Wall;
                                if (!decorate_CanBeExport(wall))
                                    continue;
                                ExportInsulatingLayer(wall);
                            }
                            break;
                        case "墙面":
                            {
                                if (!bHasSurface || !(curEle is Wall))
                                    continue;
                                Wall wall = curEle as Wall;
                                if (!decorate_CanBeExport(wall))
                                    continue;
                                ExportWallFaceFinish(wall);
                            }
                            break;
                        case "墙裙":
                            {
                                // Dados and skirts skip the Wall check and need only the plan and
                                // height overlap test.
                                if (!decorate_CanBeExport(curEle))
                                    continue;
                                ExportDado(curEle);
                            }
                            break;
                        case "踢脚":
                            {
                                if (!decorate_CanBeExport(curEle))
                                    continue;
                                ExportShirt(curEle);
                            }
                            break;
                        case "门":
                            {
                                // Doors, windows and holes must first pass the split-wall position
                                // test.
                                if (!opening_CanBeExport(curEle))
                                    continue;

                                // The element's id is removed from the wall's table entry through
                                // a set copy, so later reads of that entry no longer list it. The
                                // set also drops any duplicate ids.
                                HashSet<string> uniqueIds = new HashSet<string>();
                                uniqueIds.UnionWith(WallRelationShipCenter.Instance()
                                    .WallAttchElementTable[element.UniqueId]);
                                if (uniqueIds.Contains(curEle.UniqueId))
                                    uniqueIds.Remove(curEle.UniqueId);
                                WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId] =
                                    uniqueIds.ToList();

                                ExportDoor(curEle);
                            }
                            break;
                        case "窗":
                            {
                                if (!opening_CanBeExport(curEle))
                                    continue;

                                HashSet<string> uniqueIds = new HashSet<string>();
                                uniqueIds.UnionWith(WallRelationShipCenter.Instance()
                                    .WallAttchElementTable[element.UniqueId]);
                                if (uniqueIds.Contains(curEle.UniqueId))
                                    uniqueIds.Remove(curEle.UniqueId);
                                WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId] =
                                    uniqueIds.ToList();
                                ExportWindow(curEle);
                            }
                            break;
                        case "墙洞":
                            {
                                if (!opening_CanBeExport(curEle))
                                    continue;

                                HashSet<string> uniqueIds = new HashSet<string>();
                                uniqueIds.UnionWith(WallRelationShipCenter.Instance()
                                    .WallAttchElementTable[element.UniqueId]);
                                if (uniqueIds.Contains(curEle.UniqueId))
                                    uniqueIds.Remove(curEle.UniqueId);
                                WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId] =
                                    uniqueIds.ToList();

                                ExportOpening(curEle);
                            }
                            break;
                        default:
                            // Any other type string is ignored.
                            continue;
                    }

                }
            }

            // The nesting relation is written only when there is a parent id and at least one
            // child. m_EdoIds[0], the first exported entity, becomes the parent.
            if (children.Count > 0 && m_EdoIds.Count > 0)
            {
                //创建关系
                NGfc2RelNests relNest = new NGfc2RelNests();
                relNest.setRelatingObject(m_EdoIds[0]);
                foreach (var item in children)
                {
                    relNest.addRelatedObjects(item);
                }
                m_ModelExporter.Writer.WriteEntity(relNest);
            }
        }

        /// <summary>
        /// Each helper builds a new child exporter, gives it the floor and the shared wall info,
        /// exports the element and appends the returned ids to children.
        /// </summary>
        private void ExportInsulatingLayer(Element elem)
        {
            GfcLineInsulatingLayerExporter insulatingLayer = new GfcLineInsulatingLayerExporter(m_ModelExporter);
            insulatingLayer.SetFloor(m_Floor);
            insulatingLayer.SetWallInfo(m_WallDecorateInfo);
            children.AddRange(insulatingLayer.Export(elem));
        }
        private void ExportWallFaceFinish(Element elem)
        {
            GfcLineWallFaceFinishExporter wallFaceFinishExporter = new GfcLineWallFaceFinishExporter(m_ModelExporter);
            // Only the finish and dado exporters receive the host's OutFlag; the insulation, skirt
            // and point exporters do not.
            wallFaceFinishExporter.HostOutFlag = OutFlag;
            wallFaceFinishExporter.SetFloor(m_Floor);
            wallFaceFinishExporter.SetWallInfo(m_WallDecorateInfo);
            children.AddRange(wallFaceFinishExporter.Export(elem));
        }
        private void ExportDado(Element dado)
        {
            GfcLineDadoExporter wallFaceFinishExporter = new GfcLineDadoExporter(m_ModelExporter);
            wallFaceFinishExporter.HostOutFlag = OutFlag;
            wallFaceFinishExporter.SetFloor(m_Floor);
            wallFaceFinishExporter.SetWallInfo(m_WallDecorateInfo);
            children.AddRange(wallFaceFinishExporter.Export(dado));
        }

        private void ExportShirt(Element shirt)
        {
            GfcLineSkirtExporter wallFaceFinishExporter = new GfcLineSkirtExporter(m_ModelExporter);
            wallFaceFinishExporter.SetFloor(m_Floor);
            wallFaceFinishExporter.SetWallInfo(m_WallDecorateInfo);
            children.AddRange(wallFaceFinishExporter.Export(shirt));
        }

        protected void ExportDoor(Element door)
        {
            GfcPointDoorExporter doorExporter = new GfcPointDoorExporter(m_ModelExporter);
            doorExporter.SetFloor(m_Floor);
            doorExporter.SetWallInfo(m_WallDecorateInfo);
            children.AddRange(doorExporter.Export(door));
        }
        protected void ExportWindow(Element window)
        {
            GfcPointWindowExporter windowExporter = new GfcPointWindowExporter(m_ModelExporter);
            windowExporter.SetFloor(m_Floor);
            windowExporter.SetWallInfo(m_WallDecorateInfo);
            children.AddRange(windowExporter.Export(window));
        }

        protected void ExportOpening(Element opening)
        {
            GfcPointOpeningExporter windowExporter = new GfcPointOpeningExporter(m_ModelExporter);
            windowExporter.SetFloor(m_Floor);
            windowExporter.SetWallInfo(m_WallDecorateInfo);
            children.AddRange(windowExporter.Export(opening));
        }



        /// <summary>
        /// 获取保温层和墙面的信息
        /// </summary>
        private List<SurfaceInfo> GetSurfaceInfos(Element elem)
        {
            List<SurfaceInfo> surfaces = new List<SurfaceInfo>();
            //外侧
            surfaces.AddRange(WallOperation.GetSurfaceInfo(elem, this.Extend, false));
            //内侧
            surfaces.AddRange(WallOperation.GetSurfaceInfo(elem, this.Extend, true));

            // A surface location is reversed when it runs against m_WallCurve, or against
            // Extend.ActualCurve when m_WallCurve is null, so every surface follows the wall's
            // direction.
            foreach (var item in surfaces)
            {
                var curve = item.Location;
                if (!RevitGeometryUtil.GeometryUtil.IsDirectionSame(curve, this.m_WallCurve ?? this.Extend.ActualCurve))
                    item.Location = MultiVersionFunctions.ReverseCurve(curve);
            }
            return surfaces;
        }

        /// <summary>
        /// Decides whether an attached decoration lies on this wall segment. One of its faces or
        /// meshes must overlap the segment by more than 0.1 m in plan and by more than 0.01 m in
        /// height.
        /// </summary>
        private bool decorate_CanBeExport(Element element)
        {
            // Family-instance walls and face walls accept every decoration without a geometry
            // test.
            if (Extend.Wall is FamilyInstance || Extend.Wall is FaceWall)
                return true;
            var hostData = RevitController.GetRevitData(m_ModelExporter.ListData, Extend.Wall);

            IList<Curve> preLoop = new List<Curve>();
            // The wall loop is moved by the host document's transform, and the decoration is later
            // moved by its own document's transform, so both are compared in one space.
            foreach (Curve curve in Extend.Loop)
            {
                preLoop.Add(curve.CreateTransformed(hostData.Transform));
            }

            // The loop needs at least two curves. The cross product of the first two edge
            // directions is the normal of the loop's plane; it is used to pick decoration faces
            // parallel to that plane.
            var outCurve = preLoop[0];
            var outCurve1 = preLoop[1];
            var vec = (outCurve.GetEndPoint(1) - outCurve.GetEndPoint(0))
                .CrossProduct(outCurve1.GetEndPoint(1) - outCurve1.GetEndPoint(0)).Normalize();

            //3维线换算到2维
            var box = RevitGeometryUtil.CurveUtils.CalCurvesBoundingBox(preLoop);
            // The box diagonal, flattened to Z = 0, stands for the segment's extent in plan. A
            // vertical line from the box minimum spans its height.
            var curMin = new XYZ(box.Min.X, box.Min.Y, 0);
            var curMax = new XYZ(box.Max.X, box.Max.Y, 0);
            Line curCurve = Line.CreateBound(curMin, curMax);
            Line curHighCut = Line.CreateBound(box.Min, box.Min + XYZ.BasisZ * (box.Max.Z - box.Min.Z));

            //挨着处理，直至有一个满足条件
            var data = RevitController.GetRevitData(m_ModelExporter.ListData, element);
            var option = new Options();
            option.DetailLevel = ViewDetailLevel.Fine;
            GeometryElement geo = element.get_Geometry(option);
            // An element with no geometry is rejected.
            if (geo == null)
                return false;
            foreach (GeometryObject obj in geo)
            {
                if (obj is Solid)
                {
                    var solid = obj as Solid;
                    foreach (Face face in solid.Faces)
                    {
                        // The face normal is formed from the first and last edges of the face's
                        // first loop, the same way the wall normal was formed.
                        var curveLoop = face.GetEdgesAsCurveLoops()[0];
                        var first = curveLoop.First();
                        var last = curveLoop.Last();
                        var surfaceVec = (first.GetEndPoint(1) - first.GetEndPoint(0))
                            .CrossProduct(last.GetEndPoint(1) - last.GetEndPoint(0)).Normalize();

                        if (RevitGeometryUtil.GeometryUtil.IsParallel(surfaceVec, vec))
                        {
                            List<XYZ> curves = new List<XYZ>();
                            foreach (EdgeArray curveArray in face.EdgeLoops)
                            {
                                foreach (Edge edge in curveArray)
                                {
                                    // Every edge of every loop is tessellated and its points
                                    // mapped by the decoration's document transform, so the face
                                    // box covers all of its loops.
                                    var curTrans = edge.AsCurve().Tessellate().Select(c => data.Transform.OfPoint(c));

                                    foreach (var item in curTrans)
                                    {
                                        curves.Add(item);
                                    }
                                }
                            }

                            var bounding = RevitGeometryUtil.CurveUtils.CalCurvesBoundingBox(curves);
                            var min = new XYZ(bounding.Min.X, bounding.Min.Y, 0);
                            var max = new XYZ(bounding.Max.X, bounding.Max.Y, 0);
                            Line curve = Line.CreateBound(min, max);
                            var length = RevitGeometryUtil.CurveUtils.CalCurveOverlayLength(curCurve, curve);
                            // 0.1 * 3.2808399 is 0.1 m in Revit's internal feet, about 0.328 ft.
                            // For example, a face whose plan diagonal overlaps the wall's by 0.5
                            // ft passes, while one that overlaps by 0.3 ft does not.
                            if (length > 0.1 * 3.2808399)
                            {
                                if (Math.Abs(bounding.Max.Z - bounding.Min.Z) < 0.001)
                                    continue; //这玩意压根就不存在
                                // An exception while building the height line leaves this face
                                // unmatched, and the search moves on to the next face.
                                try
                                {
                                    Line highCutLine = Line.CreateBound(bounding.Min,
                                        bounding.Min + XYZ.BasisZ * (bounding.Max.Z - bounding.Min.Z));
                                    var highLength =
                                        RevitGeometryUtil.CurveUtils.CalCurveOverlayLength(curHighCut,
                                            highCutLine);
                                    // The height overlap must exceed 0.01 m, about 0.0328 ft. The
                                    // first face that passes both tests accepts the decoration.
                                    if (highLength > 0.01*3.2808399)
                                        return true;
                                }
                                catch
                                {

                                }
                            }

                        }
                    }
                }
                else if (obj is Mesh)
                {
                    // Meshes are tested the same way, using all of their vertices instead of face
                    // edges and with no normal check.
                    IList<XYZ> curves = new List<XYZ>();
                    var mesh = obj as Mesh;
                    foreach (XYZ vertice in mesh.Vertices)
                    {
                        curves.Add(data.Transform.OfPoint(vertice));
                    }

                    var bounding = RevitGeometryUtil.CurveUtils.CalCurvesBoundingBox(curves);
                    var min = new XYZ(bounding.Min.X, bounding.Min.Y, 0);
                    var max = new XYZ(bounding.Max.X, bounding.Max.Y, 0);
                    Line curve = Line.CreateBound(min, max);
                    var length = RevitGeometryUtil.CurveUtils.CalCurveOverlayLength(curCurve, curve);
                    // A flat mesh has no height and is skipped, since CreateBound rejects zero
                    // length.
                    if (length > 0.1 * 3.2808399)
                    {
                        //line的高度不能为0
                        if (Math.Abs(bounding.Max.Z - bounding.Min.Z) < 0.001)
                            continue;
                        Line highCutLine = Line.CreateBound(bounding.Min,
                            bounding.Min + XYZ.BasisZ * (bounding.Max.Z - bounding.Min.Z));
                        var highLength =
                            RevitGeometryUtil.CurveUtils.CalCurveOverlayLength(curHighCut,
                                highCutLine);
                        if (highLength > 0.01 * 3.2808399)
                            return true;
                    }
                }
            }
            // No face or mesh overlapped the segment enough.
            return false;
        }

        /// <summary>
        /// Decides whether a door, window or hole belongs to this segment when the host wall is
        /// split into two or more pieces; a wall that is not split accepts it outright.
        /// </summary>
        protected bool opening_CanBeExport(Element element)
        {
            if (Extend.Wall is FamilyInstance || Extend.Wall is FaceWall)
                return true;

            var extends = WallExporter.FindSplitWallExtend(Extend.Wall);
            if (extends == null)
                return true;

            int count = 0;
            // Counts the pieces. A parallel split adds as many walls as GenerateWallExtend
            // produces, and any other extent adds one. For example, one parallel split yielding 2
            // walls plus one plain extent gives 3.
            foreach (var item in extends)
            {
                if (item is SplitParaWallExtend)
                {
                    var split = item as SplitParaWallExtend;
                    var generateWall = split.GenerateWallExtend();
                    count += generateWall.Count;
                }
                else
                {
                    count += 1;
                }
            }

            if (count < 2)
                return true;

            // Same transformed loop box as in decorate_CanBeExport; only its vertical line is used
            // below.
            var hostData = RevitController.GetRevitData(m_ModelExporter.ListData, Extend.Wall);

            IList<Curve> preLoop = new List<Curve>();
            foreach (Curve curve in Extend.Loop)
            {
                preLoop.Add(curve.CreateTransformed(hostData.Transform));
            }

            //3维线换算到2维
            var box = RevitGeometryUtil.CurveUtils.CalCurvesBoundingBox(preLoop);
            var curMin = new XYZ(box.Min.X, box.Min.Y, 0);
            var curMax = new XYZ(box.Max.X, box.Max.Y, 0);
            Line curCurve = Line.CreateBound(curMin, curMax);
            Line curHighCut = Line.CreateBound(box.Min, box.Min + XYZ.BasisZ * (box.Max.Z - box.Min.Z));

            // The element's vertical extent must overlap the segment's height by more than 0.01 m.
            var bounding = element.get_BoundingBox(null);
            Line polyHightLine = Line.CreateBound(bounding.Min, bounding.Min + XYZ.BasisZ * (bounding.Max.Z - bounding.Min.Z));
            var heightLength = RevitGeometryUtil.CurveUtils.CalCurveOverlayLength(curHighCut, polyHightLine);
            if (heightLength > 0.01 * 3.2808399)
            {
                // The centre is the location curve's midpoint or the location point, with both
                // matched by exact type. Failing those, it is the bottom centre of the element's
                // bounding box.
                XYZ center = null;
                var lp = element.Location;
                if (lp != null)
                {
                    if (lp.GetType() == typeof(LocationCurve))
                    {
                        var curve = (lp as LocationCurve).Curve;
                        center = (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2;
                    }
                    else if (lp.GetType() == typeof(LocationPoint))
                    {
                        center = (lp as LocationPoint).Point;
                    }
                }
                if (center == null)
                {
                    var boundingBox = element.get_BoundingBox(null);
                    center = (boundingBox.Min + boundingBox.Max) / 2;
                    center = new XYZ(center.X, center.Y, boundingBox.Min.Z);
                }

                // The wall's location curve is cloned and made unbound so that projection works
                // beyond its ends. The bounded original then judges whether the projected
                // parameter lies inside it.
                var wallCurve = (Extend.Wall.Location as LocationCurve).Curve;
                var wallWxtend = wallCurve.Clone();
                wallWxtend.MakeUnbound();
                // A point at an arc's centre has no single nearest point on the arc, so an element
                // centred there is rejected.
                if (wallWxtend is Arc)
                {
                    var arc = wallWxtend as Arc;
                    if (center.IsAlmostEqualTo(arc.Center))
                        return false;
                }
                // The centre is moved to the height of the wall curve's start before it is
                // projected.
                center = new XYZ(center.X, center.Y, wallCurve.GetEndPoint(0).Z);
                var point = wallWxtend.Project(center).XYZPoint;
                // For example, on a straight wall from x = 0 to x = 10 ft, a door centred at x = 4
                // ft projects inside and is accepted, while one centred at x = 12 ft projects
                // outside and is rejected.
                if (wallCurve.IsInside(wallWxtend.Project(center).Parameter))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Brick wall exporter that writes a cross-section, an axis offset and start and end bottom
    /// elevations, and uses a section-line shape.
    /// </summary>
    public class GfcBrickAbnormityWallExporter :
        GfcNomalWallExporter<
            ModelWraper.GfcBrickAbnormityWall,
            NGfc2SectionLineShape>
    {
        private NGfc2Section m_Section;
        private double m_SectionWidth;
        private double m_AxisOffset;
        int m_PolyId = -1;

        public GfcBrickAbnormityWallExporter(GfcModelExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement(Element elem, GFloor gFloor)
        {
            var extend = this.Extend;
            // Throws when no extent has been set.
            if (extend == null)
            {
                throw new InvalidOperationException("创建砌体墙构件失败!");
            }
            //offset size
            var curve = extend.ActualCurve;
            // WriteSection fills the section, its width and the axis offset through ref. The
            // section is written and linked only if one was produced.
            BeamOperation.WriteSection(
    m_ModelExporter.Writer,
                elem,
                extend,
                ref m_Section,
                ref m_SectionWidth,
                ref m_AxisOffset);

            if (m_Section != null)
                m_GfcElement.setSection(m_ModelExporter.Writer.WriteEntity(m_Section));

            // Bottom elevations come from the Z of ActualCurve's two ends, times MSCALE, minus the
            // floor elevation.
            int elevId1 = GfcCommonExporter.ExportElev(m_ModelExporter.Writer,
                   curve.GetEndPoint(0).Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setStartPtBtmElev(elevId1);
            int elevId2 = GfcCommonExporter.ExportElev(m_ModelExporter.Writer,
               curve.GetEndPoint(1).Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            m_GfcElement.setEndPtBtmElev(elevId2);
            m_GfcElement.setAxisOffset(m_AxisOffset);
        }

        protected override List<NGfc2SectionLineShape> createShape(Element element,Transform transform)
        {
            var result = new List<NGfc2SectionLineShape>();
            NGfc2SectionLineShape shape = new NGfc2SectionLineShape();

            WallExtend extend = this.Extend;
            // Same decorate-info setup as the base createShape, except that the concrete shape
            // type is constructed and setLine is called directly.
            m_WallDecorateInfo = new WallDecorateInfo();
            m_WallDecorateInfo.HostCurve = extend.ActualCurve;
            m_WallDecorateInfo.Wall = element;
            if (extend.PtEndBottom != null && extend.PtEndTop != null && extend.PtStTop != null && extend.PtStBottom != null)
            {
                m_WallDecorateInfo.BottomEndId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, extend.PtEndBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
                m_WallDecorateInfo.BottomStId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, extend.PtStBottom.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
                m_WallDecorateInfo.TopEndId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, extend.PtEndTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
                m_WallDecorateInfo.TopStId = GfcCommonExporter.ExportElev(m_ModelExporter.Writer, extend.PtStTop.Z * ExportUtils.MSCALE - m_Floor.Elevation, "层底标高");
            }

            shape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, extend.ActualCurve, transform));
            result.Add(shape);

            return result;
        }
    }
}
