/*
 * Exports a point pile cap from a GPileCap draw object as a custom point shape made of stacked
 * units. getGFloor finds the floor from the cap's location height, and createElement writes bottom
 * and top elevations relative to that floor. createShape writes the placement, createUnitElement
 * builds one entity per section or parametric unit and records its height, and createUnitShape
 * places each unit at the cap location with its stored height. Every method throws
 * InvalidOperationException when the draw object is not a GPileCap.
 */
using System;
using System.Collections.Generic;

using Revit2GFCCore;
using Revit2GFCModel;
using Revit2GFCModel.Floor;
using Revit2GFCWriter;

using RevitGeometryUtil;
using Autodesk.Revit.DB;
using RevitExport.FENSALIX.ModelWraper;
using RevitExport.FENSALIX.ExportFoundation;

using RevitAnalyzer.RevitConverter.Entity;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// 点式桩承台导出
    /// </summary>
    public class NGfcPointPileCapExporter : GfcUnitObjectExporter<GfcPointPileCap, NGfc2CustomPointShape>
    {
        public NGfcPointPileCapExporter(GfcExporter exporter)
            : base(exporter)
        {
        }        

        protected override GFloor getGFloor()
        {
            GPileCap geo = DrawObj as GPileCap;
            // Location Z is converted to millimetres and divided by 1000 before the floor lookup,
            // so a height of 4500 mm searches at 4.5.
            double z = UnitConverter.CovertFromAPI(geo.Location.Z, DisplayUnitType.DUT_MILLIMETERS) / 1000;
            return GFloorManager.Instance().FindGFloor(z, false, 0, false, 0.5);
        }

        protected override void createElement()
        {
            if (!(DrawObj is GPileCap))
            {
                throw new InvalidOperationException("不支持的桩承台类型!");
            }
            GPileCap geo = DrawObj as GPileCap;

            // Both elevations are offsets from the owning floor's elevation, in metres, written as
            // elevation strings. For example, a cap bottom at 2.5 on a floor at 3.0 gives -0.5 and
            // the suffix "-0.50000".
            _gfcElement.setBottomElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter,
                                    UnitConverter.CovertFromAPI(geo.Location.Z, DisplayUnitType.DUT_METERS) - _belongFloor.Elevation));
            _gfcElement.setTopElev(GfcCommonExporter.ExportElev(_exporter.GfcFileWriter,
                                    UnitConverter.CovertFromAPI(geo.maxPoint.Z, DisplayUnitType.DUT_METERS) - _belongFloor.Elevation));
        }
        protected override List<NGfc2CustomPointShape> createShape()
        {
            if (!(DrawObj is GPileCap))
            {
                throw new InvalidOperationException("不支持的桩承台类型!");
            }
            GPileCap geo = DrawObj as GPileCap;

            List<NGfc2CustomPointShape> ret = new List<NGfc2CustomPointShape>();
            NGfc2CustomPointShape shape = new NGfc2CustomPointShape();
            shape.setInsertPt(GfcGeometryExporter.ExportVector2d(_exporter.GfcFileWriter, geo.Location));
            shape.setAngle(geo.Angle);
            shape.setMirrorFlag(geo.Mirrored);
            ret.Add(shape);
            return ret;
        }

        protected override List<NGfc2Entity> createUnitElement(ref List<double> heights)
        {
            if (!(DrawObj is GPileCap))
            {
                throw new InvalidOperationException("不支持的桩承台类型!");
            }
            GPileCap geo = DrawObj as GPileCap;

            List<NGfc2Entity> ret = new List<NGfc2Entity>() ;
            // Units that are neither section nor parametric are skipped and add neither an entity
            // nor a height, so heights stays in step with the returned list.
            foreach(GPileCapUnit abstractUnit in geo.Units)
            {
                if (abstractUnit is GSectionPileCapUnit)
                {
                    GSectionPileCapUnit unit = abstractUnit as GSectionPileCapUnit;
                    GfcSectionPileCapUnit u_element = new GfcSectionPileCapUnit();
                    u_element.setName(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, DrawObj.Origin.RvtEle.Name ));
                    // Bottom elevation is measured from the cap location rather than from the
                    // floor, converted to millimetres and divided by 1000.
                    u_element.setBottomElev( UnitConverter.CovertFromAPI(unit.Bottom - geo.Location.Z , DisplayUnitType.DUT_MILLIMETERS) / 1000 );
                    u_element.setHeight( UnitConverter.CovertFromAPI(unit.Height , DisplayUnitType.DUT_MILLIMETERS) );
                    u_element.setOriginalMaterial(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, DrawObj.OriginalMaterial) );
                    u_element.setSection(GetSection(unit.Profile));
                    ret.Add(u_element);
                    // The raw API-unit height is added here, without the millimetre conversion
                    // applied to the unit's own height field.
                    heights.Add(unit.Height);
                }
                else if (abstractUnit is GParametricPileCapUnit)
                {
                    GParametricPileCapUnit unit = abstractUnit as GParametricPileCapUnit;
                    GfcParametricPileCapUnit u_element = new GfcParametricPileCapUnit();
                    u_element.setName(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, DrawObj.Origin.RvtEle.Name));
                    u_element.setBottomElev(UnitConverter.CovertFromAPI(unit.Parameter.Bottom - geo.Location.Z, DisplayUnitType.DUT_MILLIMETERS) / 1000);
                    u_element.setOriginalMaterial(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, DrawObj.OriginalMaterial));

                    GfcBuildParams buildParams = new GfcBuildParams();
                    buildParams.setID(unit.Parameter.Id);
                    // A parametric unit is described by its parameter id plus the parameter's
                    // ToString text, written as a string entity inside a GfcBuildParams.
                    buildParams.setParams(GfcCommonExporter.ExportString(_exporter.GfcFileWriter, unit.Parameter.ToString()));
                    u_element.setParams(_exporter.GfcFileWriter.WriteEntity(buildParams));
                    ret.Add(u_element);

                    GPileCapConeType2Params param = (unit.Parameter as GPileCapConeType2Params);
                    heights.Add(param.H + param.H1);
                }
            }
            return ret;
        }

        protected override NGfc2Shape createUnitShape(int unitElement)
        {
            if (!(DrawObj is GPileCap))
            {
                throw new InvalidOperationException("不支持的桩承台类型!");
            }
            GPileCap geo = DrawObj as GPileCap;

            NGfc2PointShape shape = new NGfc2PointShape();
            shape.setInsertPt(GfcGeometryExporter.ExportVector2d(_exporter.GfcFileWriter, geo.Location));
            shape.setMirrorFlag(geo.Mirrored);
            shape.setAngle(geo.Angle);

            double height = 0;
            // A unit with no stored height gets height 0; a stored height is converted from API
            // units to millimetres.
            if ( _unitHeights.ContainsKey(unitElement) )
            {
                height = _unitHeights[unitElement];
            }
            shape.setHeight( UnitConverter.CovertFromAPI(height, DisplayUnitType.DUT_MILLIMETERS) );
            return shape;
        }

    }
}
