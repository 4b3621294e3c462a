/*
 * Exports a door GOpening as a GfcPointDoor with one section-point shape. createElement and
 * createShape each throw InvalidOperationException when the object has no parent or is not a
 * GOpening. createElement writes the profile's section once per profile UniqueId through the
 * ExportCacheManager cache, sets zero frame values and the height above the owning floor.
 * createShape sets the insert point, the mirror flag and, for Revit elements with a point
 * location, the rotation.
 */
using System;
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using Floor = Revit2GFCModel.Floor.GFloor;
using Revit2GFCCore;
using RevitGeometryUtil;
using System.Collections.Generic;

namespace RevitExport.FENSALIX
{
    public class NGfcPointDoorExporter : GfcObjectExporter<GfcPointDoor, NGfc2SectionPointShape>
    {
        public NGfcPointDoorExporter(GfcExporter exporter)
            : base(exporter)
        {
        }

        protected override void createElement()
        {
            if (string.IsNullOrEmpty(this.DrawObj.Parent))
            {
                throw new InvalidOperationException("门无父图元");
            }

            if (!(this.DrawObj is GOpening))
            {
                throw new InvalidOperationException("不支持的门类型");
            }

            GOpening opening = this.DrawObj as GOpening;

            //设置形体
            int sectionId = -1;
            // Openings that share a profile UniqueId reuse the section id written for the first
            // one instead of writing the section again.
            if (ExportCacheManager.GetInstance().ObjectIdToGfcId.ContainsKey(opening.Profile.UniqueId))
            {
                sectionId = ExportCacheManager.GetInstance().ObjectIdToGfcId[opening.Profile.UniqueId];
            }
            else
            {
                sectionId = GfcGeometryExporter.ExportSection(_exporter.GfcFileWriter, opening.Profile);
                ExportCacheManager.GetInstance().ObjectIdToGfcId[opening.Profile.UniqueId] = sectionId;
            }
            this._gfcElement.setSection(sectionId);
            this._gfcElement.setFrameThickness(0);
            this._gfcElement.setFrameOffset(0);
            //离楼层的高度
            double height = Math.Round((opening.Location.Z * ExportUtils.MSCALE - _belongFloor.Elevation) * 1000, 0);
            // Location.Z is scaled by MSCALE, the floor elevation is subtracted, and the result is
            // multiplied by 1000 and rounded to a whole number. A Z scaling to 3.9 with the floor
            // at 3.0 gives 900.
            this._gfcElement.setAboveFloorHeight(height);
            this._gfcElement.setObliqueWithWall(true);
        }

        protected override List<NGfc2SectionPointShape> createShape()
        {
            if (string.IsNullOrEmpty(this.DrawObj.Parent))
            {
                throw new InvalidOperationException("门无父图元");
            }

            if (!(this.DrawObj is GOpening))
            {
                throw new InvalidOperationException("不支持的门类型");
            }

            GOpening opening = this.DrawObj as GOpening;

            var shapes = new List<NGfc2SectionPointShape>();
            //设置放置点
            var shape = new NGfc2SectionPointShape();
            // Only the opening location's plan position goes into the 2D insert point; its Z is
            // covered by the height above floor.
            shape.setInsertPt(GfcGeometryExporter.ExportVector2d(_exporter.GfcFileWriter,opening.Location));
            shapes.Add(shape);
            shape.setLocalCoordinate(_exporter.PassValueClass.CoordinateId);
            // The mirror flag is carried on the shape, so the shared section itself stays
            // unmirrored.
            shape.setMirrorFlag(opening.Mirrored);
            //设置旋转角
            if (this.DrawObj.Origin.RvtEle.Location is LocationPoint)
            {
                LocationPoint location = this.DrawObj.Origin.RvtEle.Location as LocationPoint;
                // Openings whose Revit element is not point-located keep the shape's default
                // angle.
                shape.setAngle(location.Rotation);
            }
            return shapes;
        }
    }
}
