/*
 * Exports a wall-opening GOpening as a GfcPointOpening with one section-point shape. Both
 * overrides throw InvalidOperationException when the object has no parent or is not a GOpening.
 * The section is written once per profile UniqueId through the ExportCacheManager cache, and the
 * height above the owning floor is derived from the location's Z. Unlike the door exporter, no
 * frame values, mirror flag or rotation are set.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using braletor.objectbufnet;
using RevitAnalyzer;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using RevitExport.FENSALIX.ExportFoundation;
using RevitExport.FENSALIX.ModelWraper;
using Revit2GFCCore;
using RevitGeometryUtil;

namespace RevitExport.FENSALIX
{
    public class NGfcPointOpeningExporter : GfcObjectExporter<GfcPointOpening, NGfc2SectionPointShape>
    {
        public NGfcPointOpeningExporter(GfcExporter exporter)
            : base(exporter)
        {
            
        }

        protected override void createElement()
        {
            if (string.IsNullOrEmpty(this.DrawObj.Parent))
            {
                throw new InvalidOperationException("墙洞无父图元!");
            }

            if (!(this.DrawObj is GOpening))
            {
                throw new InvalidOperationException("不支持的墙洞类型!");
            }

            GOpening opening = this.DrawObj as GOpening;

            //设置形体
            int sectionId = -1;
            // The ObjectIdToGfcId cache is also used by NGfcPointDoorExporter. A profile already
            // written there is reused by id here as well.
            if (ExportCacheManager.GetInstance().ObjectIdToGfcId.ContainsKey(opening.Profile.UniqueId))
            {
                sectionId = ExportCacheManager.GetInstance().ObjectIdToGfcId[opening.Profile.UniqueId];
            }
            else
            {
                sectionId = GfcGeometryExporter.ExportSection(_exporter.GfcFileWriter, opening.Profile);
                ExportCacheManager.GetInstance().ObjectIdToGfcId[opening.Profile.UniqueId] = sectionId;
            }
            this._gfcElement.setSection(sectionId);//墙洞的形体不需要做镜像处理
            //离楼层的高度
            double height = Math.Round((opening.Location.Z * ExportUtils.MSCALE - _belongFloor.Elevation) * 1000, 0);
            // The height is the scaled Z minus the floor elevation, times 1000 and rounded. A Z
            // scaling to 4.2 with the floor at 3.0 gives 1200.
            this._gfcElement.setAboveFloorHeight(height);
            this._gfcElement.setObliqueWithWall(true);
        }

        protected override List<NGfc2SectionPointShape> createShape()
        {
            if (string.IsNullOrEmpty(this.DrawObj.Parent))
            {
                throw new InvalidOperationException("墙洞没有父图元");
            }

            if (!(this.DrawObj is GOpening))
            {
                throw new InvalidOperationException("不支持的墙洞类型!");
            }
            GOpening opening = this.DrawObj as GOpening;

            var shapes = new List<NGfc2SectionPointShape>();
            //设置放置点
            var shape = new NGfc2SectionPointShape();
            // The insert point takes only the plan position of the location, and the shape also
            // gets the shared local coordinate id.
            shape.setInsertPt(GfcGeometryExporter.ExportVector2d(_exporter.GfcFileWriter, opening.Location));
            shapes.Add(shape);
            shape.setLocalCoordinate(_exporter.PassValueClass.CoordinateId);
            return shapes;
        }
    }
}
