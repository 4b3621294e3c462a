/*
 * Exports roofs. The context sends roofs whose type lacks a compound structure, and any element
 * that the slab test finds irregular, to the solid roof exporter; everything else goes to the face
 * roof exporter. The face exporter lowers the top elevation by the layer thickness. It writes a
 * polygon of the face's loops with that thickness, in a local frame built from triangulation
 * points when the planar face is sloped.
 */
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;
using RevitExport.FENSALIX.ModelWraper;
using System.Collections.Generic;
using RevitExport.FENSALIX.ExportFoundation;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using System.Linq;
using Revit2GFCWriter;
using braletor.objectbufnet;

namespace RevitExport.FENSALIX
{
    public class GfcRoofExportContext : GfcExportContext
    {
        public GfcRoofExportContext(Element element, GfcModelExporter modelExporter)
            : base(element, modelExporter)
        {
        }

        protected override IGfcExporter switchExporter()
        {
            // Only roofs get the compound-structure check; other elements go straight to the shape
            // test.
            if (m_Element is RoofBase)
            {
                RoofType type = (m_Element as RoofBase).RoofType;
                if (type.GetCompoundStructure() == null)
                {
                    return new GfcRoofExporter(m_ModelExporter);
                }
            }
            if (SlabOperation.IsAbnormitySolid(m_Element))
            {
                return new GfcRoofExporter(m_ModelExporter);
            }
            return new GfcFaceRoofExporter(m_ModelExporter, null);
        }
    }
    
    public class GfcFaceRoofExporter : GfcSlabExporterBase<GfcNormalRoof>
    {
        public GfcFaceRoofExporter(GfcModelExporter exporter, IGfcExporter hostExporter)
            : base(exporter, hostExporter)
        {
        }

        protected override List<int> export(Element element, GFloor gFloor)
        {
            // m_Face is set only through SetFace, so the face-based path runs only after a caller
            // has supplied one.
            if (m_Face == null)
            {
                return base.export(element, gFloor);
            }
            else
            {
                return BaseExport(element, gFloor);
            }
        }

        public void SetFace(Face face)
        {
            m_Face = face;
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            double thickness = 0;
            base.createElement(element, gFloor);
            // With a host exporter, the name comes from the first surface info and the thickness
            // from the exterior layers; standalone, the whole compound structure gives the
            // thickness.
            if (m_HostExporter != null)
            {
                List<SurfaceInfo> surfaceInfoList = new List<SurfaceInfo>();
                surfaceInfoList.AddRange(SlabOperation.GetFloorSurfaceInfo(element, false));
                if (surfaceInfoList.Count != 0)
                {
                    m_GfcElement.setName(GfcCommonExporter.ExportString(m_ModelExporter.Writer, surfaceInfoList[0].Name));
                }
                thickness = FaceUtils.GetExteriorLayersThickness(element) * ExportUtils.MMSCALE;
            }
            else
            {
                thickness = FaceUtils.GetComStructureThickness(element) * ExportUtils.MMSCALE;
            }
            // e.g. a thickness of 150 lowers m_TopElev by 0.15, from 3.0 to 2.85; the result is
            // written as plain text.
            m_TopElev -= thickness / 1000;
            m_GfcElement.setTopElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, m_TopElev.ToString()));

            m_GfcElement.setRoofAuto(1);
            m_GfcElement.setAutoSlabThickness(thickness);
        }

        protected override List<NGfc2FaceShape> createShape(Element element, Transform transform)
        {
            double thickness = 0;
            // Roof-classed elements use the full compound-structure thickness; any other class
            // uses the exterior layers only.
            string gldType = m_ModelExporter.CurData.GetGLDType(element);
            if (gldType == "屋面")
            {
                thickness = FaceUtils.GetComStructureThickness(element) * ExportUtils.MMSCALE;
            }
            else
            {
                thickness = FaceUtils.GetExteriorLayersThickness(element) * ExportUtils.MMSCALE;
            }
            List<NGfc2FaceShape> faceShapeList = new List<NGfc2FaceShape>();
            NGfc2FaceShape faceShape = new NGfc2FaceShape();
            List<CurveLoop> curveLoopList = FaceUtils.GetLoopsbyFace(m_Face, element, Transform.Identity, true);
            bool isObliqueSlab = SlabOperation.IsObliqueSlab(m_Face);
            switch (m_Face.GetType().Name)
            {
                case "PlanarFace":
                    // A sloped plane gets a local frame lowered by the thickness, and its loops
                    // are re-read with the element transform already applied.
                    if (isObliqueSlab)
                    {
                        faceShape.setLocalCoordinate(GetCoordinates3D(m_ModelExporter.Writer, m_Face as PlanarFace, transform, thickness));
                        curveLoopList = FaceUtils.GetLoopsbyFace(m_Face, element, transform, false);
                    }
                    break;
                case "ConicalFace":
                    // The first curve of the first conical loop is cast to Arc for the cone info;
                    // a -1 result leaves the face info unset.
                    curveLoopList = SlabOperation.GetConicalLoop(element);
                    int coneId = SlabOperation.GetFaceConeInfo(m_ModelExporter.Writer, element,
                        curveLoopList.First().First() as Arc, transform);
                    if (coneId != -1)
                    {
                        faceShape.setFaceInfo(coneId);
                    }
                    break;
                case "CylindricalFace":
                    // The arc info is computed from the original loops before
                    // SlabOperation.GetCurveLoop replaces them.
                    int arcInfo = SlabOperation.GetFaceArchInfo(m_ModelExporter.Writer, element, curveLoopList, transform);
                    curveLoopList = SlabOperation.GetCurveLoop(curveLoopList);
                    if (arcInfo != -1)
                    {
                        faceShape.setFaceInfo(arcInfo);
                    }
                    break;
            }

            // A sloped face's polygon is written without the transform, since sloped planar loops
            // were already re-read with it.
            if (isObliqueSlab)
            {
                faceShape.setPoly(GfcGeometryExporter.ExportCommonPolygon(m_ModelExporter.Writer, curveLoopList));
            }
            else
            {
                faceShape.setPoly(GfcGeometryExporter.ExportCommonPolygon(m_ModelExporter.Writer, curveLoopList,
                                transform));
            }
            faceShape.setThickness(thickness);
            faceShapeList.Add(faceShape);
            return faceShapeList;
        }

        private int GetCoordinates3D(GfcWriter writer, PlanarFace face, Transform curTransform, double offset)
        {
            // Three triangulation vertices, mapped by the current transform, define the frame; the
            // face is triangulated again on each call.
            XYZ pt1XYZ = curTransform.OfPoint(face.Triangulate().Vertices[0]);
            XYZ pt2XYZ = curTransform.OfPoint(face.Triangulate().Vertices[1]);
            XYZ pt3XYZ = curTransform.OfPoint(face.Triangulate().Vertices[2]);
            Transform transform = FaceUtils.CreateTransformByXyzs(pt1XYZ, pt2XYZ, pt3XYZ);
            // If any axis comes out zero, the fourth vertex replaces the third when the
            // triangulation has one; otherwise the zero-axis frame is kept.
            if (transform.BasisX.IsAlmostEqualTo(XYZ.Zero) || transform.BasisY.IsAlmostEqualTo(XYZ.Zero) || transform.BasisZ.IsAlmostEqualTo(XYZ.Zero))
            {
                if (face.Triangulate().Vertices.Count > 3)
                {
                    XYZ pt4XYZ = curTransform.OfPoint(face.Triangulate().Vertices[3]);
                    transform = FaceUtils.CreateTransformByXyzs(pt1XYZ, pt2XYZ, pt4XYZ);
                }
            }
            // The origin is lowered by the offset in millimetres converted to feet here, then
            // the whole origin is multiplied by 304.8 when written.
            transform.Origin = new XYZ(transform.Origin.X, transform.Origin.Y, transform.Origin.Z - offset / ExportUtils.MMSCALE);
            // The axes are written as computed and only the origin is scaled to millimetres; the
            // id of the written coordinate system is returned.
            int coordIndex = GfcGeometryExporter.ExportCoordinates3d(writer, transform.BasisX, transform.BasisY,
                                                                     transform.BasisZ,
                                                                     transform.Origin * ExportUtils.MMSCALE);
            return coordIndex;
        }
    }
}
