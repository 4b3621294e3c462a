/*
 * Exports a slab-like element as one entity per top face of its geometry. export asks FaceUtils
 * for the top faces, which also fills m_LocalTransform, and runs the base export once for each
 * face with m_Face pointing at it. createElement and createShape read that face, so they only make
 * sense inside that loop. createElement stores the face's highest and lowest elevations and the
 * element's thickness in the shared fields, and createShape turns the face's loops into one
 * polygon carrying that thickness. The ids from all the per-face exports are joined into one list.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCModel.Floor;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Face-based slabs: one entity per top face, its outline as a polygon with the thickness.
    /// Elevations are in metres, thickness in millimetres.
    /// </summary>
    public abstract class GfcSlabExporterBase<TGfcElement> : GfcEntityExporter<TGfcElement, NGfc2FaceShape>
        where TGfcElement : NGfc2Entity, ICloneable
    {
        protected Face m_Face;
        /// <summary>
        /// GetTopFaces fills this by ref, and GetThickness later reads it, so the thickness uses
        /// the transform that the face search produced.
        /// </summary>
        protected Transform m_LocalTransform = Transform.Identity;
        protected double m_TopElev;
        protected double m_LowElev;
        protected double m_Thickness;

        public GfcSlabExporterBase(GfcModelExporter exporter, IGfcExporter hostExporter = null)
            : base(exporter, hostExporter)
        {
        }

        protected override List<int> export(Element element, GFloor gFloor)
        {
            List<int> edoIds = new List<int>();
            foreach (Face face in FaceUtils.GetTopFaces(element, ref m_LocalTransform))
            {
                m_Face = face;
                edoIds.AddRange(BaseExport(element, gFloor));
            }
            // Cleared so that createElement and createShape see no face from this element outside
            // the loop.
            m_Face = null;
            return edoIds;
        }

        /// <summary>
        /// Exports the element once, from the current face.
        /// </summary>
        protected List<int> BaseExport(Element element, GFloor gFloor)
        {
            return base.export(element, gFloor);
        }

        protected override void createElement(Element element, GFloor gFloor)
        {
            Transform transform = m_ModelExporter.CurData.Transform;
            m_TopElev = FaceUtils.GetFaceMaxElev(m_Face, transform) * ExportUtils.MMSCALE / 1000;
            m_LowElev = FaceUtils.GetFaceMinElev(m_Face, transform) * ExportUtils.MMSCALE / 1000;
            m_Thickness = FaceUtils.GetThickness(element, m_LocalTransform);
        }

        protected override List<NGfc2FaceShape> createShape(Element element, Transform transform)
        {
            NGfc2FaceShape shape = new NGfc2FaceShape();
            List<CurveLoop> loops = FaceUtils.GetLoopsbyFace(m_Face, element, Transform.Identity, true);
            shape.setPoly(GfcGeometryExporter.ExportCommonPolygon(m_ModelExporter.Writer, loops, transform));
            shape.setThickness(m_Thickness);
            return new List<NGfc2FaceShape> { shape };
        }
    }
}
