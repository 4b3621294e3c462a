/*
 * Base for slab-like drawing objects exported as a single face shape. getGFloor reads the slab and
 * finds its floor from the lowest bottom elevation, and createElement works out the top elevation.
 * createShape builds the outline, any arc or cone surface data and any local coordinate system
 * according to the slab's geometry type. Elevations are converted to millimetres, divided by 1000
 * and shared with derived exporters through protected fields.
 */
using System;
using System.Collections.Generic;
using RevitExport.FENSALIX.ModelWraper;
using RevitAnalyzer.RevitConverter.Entity;
using RevitGeometryUtil;
using Revit2GFCModel.Floor;
using RevitExport.FENSALIX.ExportFoundation;
using Autodesk.Revit.DB;
using Revit2GFCControls;
namespace RevitExport.FENSALIX
{
    public class GfcNormalSlabCommonExporter<TGfcElement> : GfcObjectExporter<TGfcElement,NGfc2FaceShape>
    where TGfcElement:NGfc2Entity,ICloneable
    {
        /// <summary>
        /// Top elevation from createElement, in millimetres divided by 1000.
        /// </summary>
        protected double _topElev;
        /// <summary>
        /// Lowest bottom elevation from getGFloor, on the same scale as _topElev.
        /// </summary>
        protected double _lowElev;
        /// <summary>
        /// The drawing object cast to GSlab, set in both getGFloor and createElement.
        /// </summary>
        protected GSlab _curGSlab;
        public GfcNormalSlabCommonExporter(GfcExporter exporter):base(exporter){}

        protected override GFloor getGFloor()
        {
            _curGSlab = DrawObj as GSlab;
            _lowElev = UnitConverter.CovertFromAPI(_curGSlab.BottomFaceMinElev, DisplayUnitType.DUT_MILLIMETERS)/1000;
            // A bottom face at 3500 mm gives _lowElev 3.5, which is the value passed to
            // FindGFloor.
            return GFloorManager.Instance().FindGFloor( _lowElev, true);
        }

        protected override void createElement()
        {
            _curGSlab = DrawObj as GSlab;
            // Top elevation defaults to the highest top face point. Flat and oblique slabs use the
            // lowest instead, so every other geometry type keeps the maximum.
            _topElev = UnitConverter.CovertFromAPI(_curGSlab.TopFaceMaxElev, DisplayUnitType.DUT_MILLIMETERS)/1000;
            if (_curGSlab.GeoType == SlabGeoType.eFlatSlab)
            {
                _topElev = UnitConverter.CovertFromAPI(_curGSlab.TopFaceMinElev, DisplayUnitType.DUT_MILLIMETERS)/1000;
            }
            else if (_curGSlab.GeoType == SlabGeoType.eObliqueSlab)
            {
                _topElev = UnitConverter.CovertFromAPI(_curGSlab.TopFaceMinElev, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            }
        }
        protected override List<NGfc2FaceShape> createShape()
        {
            List<NGfc2FaceShape> gfcShapes = new List<NGfc2FaceShape>();
            NGfc2FaceShape shape = new NGfc2FaceShape();
            List<CurveLoop> loops = new List<CurveLoop>();
            // Only the four listed geometry types set a polygon. Any other type still gets the
            // thickness and is returned without one.
            switch (_curGSlab.GeoType)
            {
                case SlabGeoType.eArcSlab:
                    GArcSlabExtraInfo arcInfo = _curGSlab.ExtraInfo as GArcSlabExtraInfo;
                    // -1 from GetFaceArcInfo means no arc data was written, so none is attached.
                    int geoInfoId = SlabOperation.GetFaceArcInfo(_exporter.GfcFileWriter, arcInfo, Transform.Identity);
                    if (-1 != geoInfoId)
                    {
                        shape.setFaceInfo(geoInfoId);
                    }
                    // An arc slab gets a local coordinate system only when it has an
                    // ObliqueMatrix, whose origin is scaled by MMSCALE while its basis vectors are
                    // written as they are.
                    if (null != _curGSlab.ObliqueMatrix)
                    {
                        int localCoordId = GfcGeometryExporter.ExportCoordinates3d(_exporter.GfcFileWriter,
                                                   _curGSlab.ObliqueMatrix.BasisX,
                                                   _curGSlab.ObliqueMatrix.BasisY,
                                                   _curGSlab.ObliqueMatrix.BasisZ,
                                                   _curGSlab.ObliqueMatrix.Origin * ExportUtils.MMSCALE);
                        shape.setLocalCoordinate(localCoordId);
                    }
                    loops.Clear();
                    loops.AddRange(_curGSlab.CurveLoops);
                    shape.setPoly(GfcGeometryExporter.ExportCommonPolygon(_exporter.GfcFileWriter,
                        loops, Transform.Identity));
                    break;
                case SlabGeoType.eConeSlab:
                    GConeSlabExtraInfo coneInfo = _curGSlab.ExtraInfo as GConeSlabExtraInfo;
                    // Cone slabs attach cone surface data when it is written (id not -1) but never
                    // get a local coordinate system.
                    int coneGeoInfoId = SlabOperation.GetFaceConeInfo(_exporter.GfcFileWriter, coneInfo, Transform.Identity);
                    if (-1 != coneGeoInfoId)
                    {
                        shape.setFaceInfo(coneGeoInfoId);
                    }
                    loops.Clear();
                    loops.AddRange(_curGSlab.CurveLoops);
                    shape.setPoly(GfcGeometryExporter.ExportCommonPolygon(_exporter.GfcFileWriter, loops, Transform.Identity));
                    break;
                case SlabGeoType.eFlatSlab:
                    loops.Clear();
                    loops.AddRange(_curGSlab.CurveLoops);
                    shape.setPoly(GfcGeometryExporter.ExportCommonPolygon(_exporter.GfcFileWriter, loops, Transform.Identity));
                    break;
                case SlabGeoType.eObliqueSlab:
                    // Oblique slabs always get the local coordinate system, and their outline is
                    // exported without the Identity transform that the other cases pass.
                    int localCoordId2 = GfcGeometryExporter.ExportCoordinates3d(_exporter.GfcFileWriter,
                                   _curGSlab.ObliqueMatrix.BasisX,
                                   _curGSlab.ObliqueMatrix.BasisY,
                                   _curGSlab.ObliqueMatrix.BasisZ,
                                   _curGSlab.ObliqueMatrix.Origin * ExportUtils.MMSCALE);
                    shape.setLocalCoordinate(localCoordId2);
                    loops.Clear();
                    loops.AddRange(_curGSlab.CurveLoops);
                    shape.setPoly(GfcGeometryExporter.ExportCommonPolygon(_exporter.GfcFileWriter, loops));
                    break;
            }
            // Thickness is scaled by MMSCALE and rounded for every shape, whatever the geometry
            // type.
            shape.setThickness(Math.Round(_curGSlab.Thickness * ExportUtils.MMSCALE));
            gfcShapes.Add(shape);
            return gfcShapes;
        }
    }
}
