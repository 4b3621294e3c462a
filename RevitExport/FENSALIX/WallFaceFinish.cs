/*
 * Exports wall face finishes, plus solid-shape exporters for finishes and skirtings.
 * GfcLineWallFaceFinishExporter takes its curve, name and thickness either from the element itself
 * when m_SurfaceInfo is null, or from m_SurfaceInfo clipped against and aligned with the host
 * curve. It then decides which side of the host the finish lies on. Its createShape emits m_Curve,
 * so createElement must run first on that path. NGfcLineWallFaceFinishExporter reads a GWallFinish
 * draw object, converting from API units, and adds arc data when the finish has an arc. The solid
 * exporters throw from createElement, and the NGfc solid exporters throw from both methods.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System;

using braletor.objectbufnet;
using GLDRevitAPI;
using RevitGeometryUtil;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;

namespace RevitExport.FENSALIX
{
    public class GfcLineWallFaceFinishExporter : WallDecorateBase<ModelWraper.GfcLineWallFaceFinish, NGfc2LineShape>
    {
        public GfcLineWallFaceFinishExporter(GfcModelExporter exporter) : base(exporter) { }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            // Defaults: an empty name, zero thickness and zero offset, kept when a branch does not
            // overwrite them.
            string strSurface = "";
            int iThickness = 0;
            double offSet = 0;

            // The Revit data is read only for its Transform, in the m_SurfaceInfo branch.
            Revit2GFCModel.RevitData revit = Revit2GFCCore.RevitController.GetRevitData(m_ModelExporter.ListData, element);

            // With no surface info, the element itself is the finish. Its name comes from the
            // element, and its thickness from its WallType width in millimetres; a non-WallType
            // type leaves the thickness at 0.
            if (null == m_SurfaceInfo)
            {
                strSurface = element.Name;

                WallType wallType = element.Document.GetElement(element.GetTypeId()) as WallType;
                if (null != wallType)
                {
                    iThickness = Convert.ToInt32(wallType.Width * ExportUtils.MMSCALE);
                }

                // For FamilyInstance or FaceWall hosts, the finish element's own location curve is
                // used. For all other hosts, MoveCurve computes it.
                if (m_HostWall is FamilyInstance || m_HostWall is FaceWall)
                {
                    LocationCurve locationCurve = (element as Wall).Location as LocationCurve;
                    if (locationCurve != null)
                    {
                        m_Curve = locationCurve.Curve;
                    }
                }
                else
                {
                    m_Curve = MoveCurve(element, m_ModelExporter.ListData);
                }
            }
            else
            {
                // With surface info, the name, thickness and location all come from m_SurfaceInfo
                // rather than from the element.
                strSurface = m_SurfaceInfo.Name;
                iThickness = Convert.ToInt32(m_SurfaceInfo.Thickness * ExportUtils.MMSCALE);
                m_Curve = m_SurfaceInfo.Location.CreateTransformed(revit.Transform); //transform, 载入外墙的时候有个工程下的变换矩阵

                // The transformed curve is then passed through InterceptCurve together with the
                // host curve.
                m_Curve = CurveUtils.InterceptCurve(m_HostCurve, m_Curve);

                // Reversing the curve when it runs opposite to the host makes its start and end
                // line up with the host's, which the start and end elevation ids below depend on.
                if (!GeometryUtil.IsDirectionSame(m_Curve, m_HostCurve))
                {
                    m_Curve = GLDRevitAPI.MultiVersionFunctions.ReverseCurve(m_Curve);
                }
            }
            bool ptOnLeft = GeometryUtil.ptOnLeft(m_Curve, m_HostCurve);          //判断左右
            // A finish on the left of the host curve is offset by its thickness; one on the right
            // gets 0.
            offSet = ptOnLeft ? iThickness : 0;

            m_GfcElement.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, strSurface));

            m_GfcElement.setThickness(iThickness);
            // The four elevation ids are written as stored, without being computed here.
            m_GfcElement.setStartPtTopElev(m_TopStId);
            m_GfcElement.setStartPtBottomElev(m_BottomStId);
            m_GfcElement.setEndPtBottomElev(m_BottomEndId);
            m_GfcElement.setEndPtTopElev(m_TopEndId);
            // A left-side offset below 50 is raised to 50. For example, a thickness of 20 gives
            // 50, and any right-side finish gives 0.
            m_GfcElement.setAxisOffset(offSet < 50 && ptOnLeft != false ? 50 : offSet);
            // The finish is marked outer only when it lies on the left and HostOutFlag is set.
            // Every other combination is marked inner.
            m_GfcElement.setInnerOuterFlag(ptOnLeft && HostOutFlag ? NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter : NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
        }

        /// <summary>
        /// Throws when m_Curve is still null, which happens if createElement did not set it.
        /// </summary>
        protected override List<NGfc2LineShape> createShape(Element element, Transform transform)
        {
            if (m_Curve == null)
            {
                throw new InvalidOperationException("创建墙面几何信息失败！");
            }
            List<NGfc2LineShape> gfcLineList = new List<NGfc2LineShape>();

            NGfc2LineShape gfcLineShape = new NGfc2LineShape();

            // -1 marks "no arc"; any other value is attached to the shape.
            if (m_ArcInfo != -1)
            {
                gfcLineShape.setArcInfo(m_ArcInfo);
            }

            gfcLineShape.setLine(GfcGeometryExporter.ExportCurve2d(m_ModelExporter.Writer, m_Curve, transform));
            // Endpoint heights come from the curve's Z values scaled by MSCALE.
            gfcLineShape.setStartPtHeight(m_Curve.GetEndPoint(0).Z * ExportUtils.MSCALE);
            gfcLineShape.setEndPtHeight(m_Curve.GetEndPoint(1).Z * ExportUtils.MSCALE);

            gfcLineList.Add(gfcLineShape);

            return gfcLineList;
        }
    }

    public class NGfcLineWallFaceFinishExporter : GfcObjectExporter<ModelWraper.GfcLineWallFaceFinish, NGfc2LineShape>
    {
        public NGfcLineWallFaceFinishExporter(GfcExporter exporter) : base(exporter) { }

        protected override void createElement()
        {
            var gWallFinish = this.DrawObj as GWallFinish;
            if (gWallFinish == null)
            {
                // Throws when DrawObj is not a GWallFinish.
                throw new InvalidOperationException();
            }

            //创建Gfc对象
            if (string.IsNullOrEmpty(gWallFinish.Parent))
            {
                throw new InvalidOperationException("墙面没有父图元");
            }
            //设置厚度，并注意单位换算
            //设置轴线偏移，注意单位换算
            //设置起点顶部，并注意单位换算
            //设置起点底部，并注意单位换算
            //设置终点底部，并注意单位换算
            //设置终点顶部，并注意单位换算

            if (gWallFinish.Interior)
            {
                _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
            }
            else
            {
                _gfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
            }
            _gfcElement.setName(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, gWallFinish.Name));
            // Thickness is converted to millimetres and rounded to an integer. The axis offset is
            // also converted to millimetres but kept as a double.
            var thickness = Convert.ToInt32(UnitConverter.CovertFromAPI(gWallFinish.Thickness, DisplayUnitType.DUT_MILLIMETERS));
            _gfcElement.setThickness(thickness);
            _gfcElement.setAxisOffset(UnitConverter.CovertFromAPI(gWallFinish.AxisOffset, DisplayUnitType.DUT_MILLIMETERS));
            // The four elevations are absolute Z values converted to metres and written as
            // strings, without subtracting any floor elevation.
            _gfcElement.setStartPtTopElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(UnitConverter.CovertFromAPI(gWallFinish.StartTopPt.Z, DisplayUnitType.DUT_METERS))));
            _gfcElement.setStartPtBottomElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(UnitConverter.CovertFromAPI(gWallFinish.StartBottomPt.Z, DisplayUnitType.DUT_METERS))));
            _gfcElement.setEndPtBottomElev( GfcCommonExporter.ExportString(_exporter.GfcFileWriter, Convert.ToString(UnitConverter.CovertFromAPI(gWallFinish.EndBottomPt.Z, DisplayUnitType.DUT_METERS))));
            _gfcElement.setEndPtTopElev(GfcCommonExporter.ExportString(_exporter.GfcFileWriter,  Convert.ToString(UnitConverter.CovertFromAPI(gWallFinish.EndTopPt.Z, DisplayUnitType.DUT_METERS))));
            // The finish name is written both as the name and as the material.
            _gfcElement.setMaterial(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, gWallFinish.Name));
        }

        protected override List<NGfc2LineShape> createShape() 
        {
            var gWallFinish = this.DrawObj as GWallFinish;
            if (gWallFinish == null)
            {
                throw new InvalidOperationException();
            }
            var gfcLineList = new List<NGfc2LineShape>();
            var gfcLineShape = new NGfc2LineShape();
            //创建几何信息
            //创建直线：起点、终点、z轴高度
            var arc = gWallFinish.ArcInfo;
            // Arc data is written only when the finish has an arc; straight finishes skip this
            // block.
            if (arc != null)
            {
                var archInfo = new NGfc2LineArcInfo();
                var radius = arc.Radius;
                var height = SlabOperation.GetArchHeight(arc);
                var chord = SlabOperation.GetArchChord(arc, height);
                var centerInfo = CurveUtils.GetCurveCenter(arc);
                // The radius is made negative when the Z of GetCurveCenter's result is below the
                // arc centre's Z. The arch height is then negated with it, so a negative radius
                // always comes with a negated height.
                if (centerInfo.Z < arc.Center.Z)
                {
                    //东，负数
                    radius = -radius;
                }
                if (radius < 0)
                {
                    height = -height;
                }
                archInfo.setBasePoint(GfcGeometryExporter.ExportVector2d(_exporter.GfcFileWriter, arc.Center));
                // Height, half chord and radius are scaled by MMSCALE. The half chord is chord
                // divided by 2, so a chord of 2.0 gives 1.0 before scaling.
                archInfo.setArchHeight(height * ExportUtils.MMSCALE);
                archInfo.setHalfChordLength((chord / 2) * ExportUtils.MMSCALE);
                archInfo.setRadius(radius * ExportUtils.MMSCALE);
                //mm
                archInfo.setDefineByRadius(false);
                // The arc entity is written to the file first, and the returned id is what the
                // line shape stores.
                gfcLineShape.setArcInfo(_exporter.GfcFileWriter.WriteEntity(archInfo));
            }

            // The location curve is exported without a transform, and endpoint heights use the raw
            // Z values scaled by MSCALE.
            gfcLineShape.setLine(GfcGeometryExporter.ExportCurve2d(_exporter.GfcFileWriter, gWallFinish.Location));
            gfcLineShape.setStartPtHeight(gWallFinish.Location.GetEndPoint(0).Z * ExportUtils.MSCALE); // Z轴高度
            gfcLineShape.setEndPtHeight(gWallFinish.Location.GetEndPoint(1).Z * ExportUtils.MSCALE);
            gfcLineList.Add(gfcLineShape);
            return gfcLineList;
        }
    }

    public class GfcSkirtExporter : GfcEntityExporter<ModelWraper.GfcSkirt, NGfc2SolidShape>
    {
        public GfcSkirtExporter(GfcModelExporter exporter) : base(exporter, null) { }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            // Only the shape path of this exporter is usable; any call to createElement throws
            // NotSupportedException.
            throw new NotSupportedException();
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            // 创建几何信息,多个几何形体
            return base.createSolidShape(element, transform, false);
        }
    }

    public class NGfcSkirtExporter : GfcObjectExporter<ModelWraper.GfcSkirt, NGfc2SolidShape>
    {
        public NGfcSkirtExporter(GfcExporter exporter) : base(exporter) { }

        protected override void createElement()
        {
            // Both methods throw InvalidOperationException on every call, so this exporter can
            // produce nothing.
            throw new InvalidOperationException("踢脚没有父图元");
        }

        protected override List<NGfc2SolidShape> createShape()
        {
            throw new InvalidOperationException("踢脚没有父图元");
        }
    }

    public class GfcWallFaceFinishExporter : GfcEntityExporter<ModelWraper.GfcWallFaceFinish, NGfc2SolidShape>
    {
        public GfcWallFaceFinishExporter(GfcModelExporter exporter) : base(exporter, null) { }

        protected override void createElement(Element element, Revit2GFCModel.Floor.GFloor gFloor)
        {
            // As with GfcSkirtExporter, any call to createElement throws, and only createShape
            // produces output.
            throw new NotSupportedException();
        }

        protected override List<NGfc2SolidShape> createShape(Element element, Transform transform)
        {
            // 创建几何信息,多个几何形体
            return base.createSolidShape(element, transform, false);
        }
    }

    public class NGfcWallFaceFinishExporter : GfcObjectExporter<ModelWraper.GfcWallFaceFinish, NGfc2SolidShape>
    {
        public NGfcWallFaceFinishExporter(GfcExporter exporter) : base(exporter) { }

        protected override void createElement()
        {
            // Both methods throw on every call; createShape throws without a message.
            throw new InvalidOperationException("墙面没有父图元");
        }

        protected override List<NGfc2SolidShape> createShape()
        {
            throw new InvalidOperationException();
        }
    }
}
