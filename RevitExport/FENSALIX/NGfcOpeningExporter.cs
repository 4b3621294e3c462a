/*
 * Generic exporter that turns a GOpening drawn object into solid shapes for any cloneable GFC
 * entity type. createShape checks that the object has a parent and is a GOpening, then looks up
 * the parent in GDatabase. When the host's Revit element is a wall, it builds one extruded solid
 * through the wall thickness, oriented from the opening's family transform. Other hosts fall back
 * to the base createSolidShape.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitAnalyzer;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCCore;
using RevitGeometryUtil;
using System;
using Floor = Autodesk.Revit.DB.Floor;
using Wall = Autodesk.Revit.DB.Wall;

namespace RevitExport.FENSALIX
{
    public class NGfcOpeningExporter<TGfcElement>
        : GfcObjectExporter<TGfcElement, NGfc2SolidShape> where TGfcElement : NGfc2Entity, ICloneable
    {
        public NGfcOpeningExporter(GfcExporter exporter)
            : base(exporter)
        {

        }

        protected override void createElement()
        {

        }

        protected override List<NGfc2SolidShape> createShape()
        {
            // The readable element-type name is used only in the exception messages below.
            string type = GElementTypeConvertor.Current().ToString(DrawObj.ElementType);
            if (string.IsNullOrEmpty(this.DrawObj.Parent))
            {
                throw new InvalidOperationException(string.Format("{0}无父图元", type));
            }

            if (!(this.DrawObj is GOpening))
            {
                throw new InvalidOperationException(string.Format("不支持的{0}类型", type));
            }

            // An empty Parent throws above, and a Parent that matches nothing in GDatabase throws
            // here with the same message. When there are several matches, only the first is used.
            var drawObjs = GDatabase.Instance().Query(this.DrawObj.Parent);
            if (drawObjs.Count < 1)
            {
                throw new InvalidOperationException(string.Format("{0}无父图元", type));
            }
            var host = drawObjs.FirstOrDefault();
            var shapes = new List<NGfc2SolidShape>();
            GOpening moldOpening = this.DrawObj as GOpening;

            if (host.Origin.RvtEle is Wall)
            {
                Wall wall = host.Origin.RvtEle as Wall;
                NGfc2SolidShape shape = new NGfc2SolidShape();
                XYZ zDir = XYZ.BasisZ;
                // The extrusion direction defaults to the wall's orientation. A FamilyInstance
                // opening overrides it from its own transform, and the direction is negated again
                // when the opening is mirrored.
                XYZ xDir = wall.Orientation;
                FamilyInstance normalWindow;
                if (DrawObj.Origin.RvtEle is FamilyInstance)
                {
                    normalWindow = DrawObj.Origin.RvtEle as FamilyInstance;
                    xDir = normalWindow.GetTotalTransform().BasisY.Negate(); //窗坐标的y轴负方向才是创建该窗时的X轴方向
                    if (moldOpening.Mirrored)
                    {
                        xDir = xDir.Negate();
                    }
                }

                // The direction is mapped through the host's transform. yDir is Z crossed with
                // xDir, a horizontal vector perpendicular to it.
                xDir = host.Origin.Transform.OfVector(xDir);
                XYZ yDir = zDir.CrossProduct(xDir);

                double dExtra = 5.0 / MathUtil.LinearScale;   // 洞口是厚度方向打断，为了保证切除必须伸出一个5毫米的长度

                // The insert point steps back half of (width + extra) along xDir, so the extrusion
                // is centred on the opening location and overshoots each wall face by 2.5 mm. A
                // 200 mm wall gives a 205 mm depth starting 102.5 mm behind the location.
                XYZ hostInsertPt = moldOpening.Location - xDir * (wall.Width + dExtra) / 2;

                double dHeight = (wall.Width + dExtra) * MathUtil.LinearScale;//把墙厚从英尺转换为毫米

                // The insert point is scaled to mm before export, and the axes are passed in the
                // order y, z, x.
                int coord = GfcGeometryExporter.ExportCoordinates3d(_exporter.GfcFileWriter, yDir, zDir, xDir,
                    hostInsertPt * MathUtil.LinearScale);

                shape.setBody(GfcGeometryExporter.ExportExtrudedBody(_exporter.GfcFileWriter, coord, dHeight,
                   GfcGeometryExporter.ExportPolygon(_exporter.GfcFileWriter, moldOpening.Profile.Edges)));
                // The shape's local coordinate comes from the shared PassValueClass. The frame
                // built above is stored inside the extruded body.
                shape.setLocalCoordinate(_exporter.PassValueClass.CoordinateId);
                shapes.Add(shape);
            }
            else
            {
                // Non-wall hosts get whatever solids the base class derives from the element.
                shapes.AddRange(createSolidShape());
            }
            return shapes;
        }
    }
}
