/*
 * Exports a point-placed element tied to a host as an NGfc2HeatOtherEnts. createEntity fills name,
 * diameter, material, length, pipe type and an elevation relative to its floor. exportElement
 * writes it once per distinct kind through GfcHeatOtherEntsEdo2ElementMap. exportShape writes a
 * point shape from the insert point and rotation, and exportEdo aggregates the entity under a
 * floor and attaches it to hostIndex.
 */
using System;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
    class GfcHeatOtherEntsExporter : GfcHostRelaionPointExporter
    {
        public override string NORMERIXType
        {
            get
            {
                return "零星构件(暖)";
            }
        }
        public GfcHeatOtherEntsExporter() { }
        public GfcHeatOtherEntsExporter(MEPCurveExtend element, int host) : base(element, host) { }
        protected override NGfc2Entity createEntity(Element element)
        {
            if (element == null) return null;
            NGfc2HeatOtherEnts exportEntity = new NGfc2HeatOtherEnts();
            exportEntity.setName(RevitWriter.WriteString(element.Name));//设置编码
            exportEntity.setDescription(RevitWriter.WriteString(""));
            exportEntity.setOwnerID(element.Id.IntegerValue);

            exportEntity.setSystemType(RevitWriter.WriteString(element.Name));//设置编码
            string strDiameter = RevitPublicFun.GetParameterValueByName(element, "公称直径");
            if (strDiameter.Equals("")) strDiameter = Convert.ToString(0d);
            exportEntity.setDiameter(Convert.ToDouble(strDiameter));
            // Material is the second dash-separated part of the name, so "A-B-C" gives "B" and a
            // single-part name gives empty.
            exportEntity.setMaterial(RevitWriter.WriteString(FindString(element.Name, 1)));
            string length = RevitPublicFun.GetParameterValueByName(element, "长度");
            if (length == "") length = Convert.ToString(0);
            // Convert.ToInt32 rejects a length with a fractional part such as "12.5", and that
            // exception also ends up in the report.
            exportEntity.setPipeLen(Convert.ToInt32(length));
            string subNormerixType = GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(subNormerixType))
            {
                exportEntity.setPipeType(RevitWriter.WriteString(subNormerixType));
            }
            else
            {
                // Without a sub type, the first name part is the pipe type.
                exportEntity.setPipeType(RevitWriter.WriteString(FindString(element.Name, 0)));
            }
            // 0.3048 converts feet to metres before the floor lookup, so 10 ft becomes 3.048.
            double h = GetParentZ(element)*0.3048;
            NGfc2Floor topFloor = NGFCFloorManager.FindFloorObject(h);
            // Insert point height scaled by LinearScale/1000, less the structural elevation of
            // that floor.
            double developElev = GetInsetPt(element).Z * Revit2GFCModel.ProjectSetting.LinearScale / 1000 - topFloor.getStructuralElevation();
            exportEntity.setDevElev(RevitWriter.WriteElev(developElev));
            return exportEntity;
        }
        protected override int exportShape(Element element)
        {
            if (element == null) return -1;
            NGfc2SectionPointShape pipeLocalShape = new NGfc2SectionPointShape(); ;
            double angle = 0d;
            LocationPoint locpoint = element.Location as LocationPoint;
            if (locpoint != null)
            {
                try
                {
                    // Rotation is read inside a try; if it throws, or the element has no point
                    // location, the angle stays 0.
                    angle = locpoint.Rotation;
                }
                catch
                {

                }
            }

            XYZ insertPointTemp = GetInsetPt(element);
            pipeLocalShape.setAngle(angle);
            pipeLocalShape.setLocalCoordinate(RevitWriter.GetCoordinate3d());

            pipeLocalShape.setInsertPt(RevitWriter.WritePoint2d(insertPointTemp));
            pipeLocalShape.setMirrorFlag(false);
            return RevitWriter.WriteEntity(pipeLocalShape);
        }
        protected override int exportEdo(Element element, NGfc2Entity entity)
        {
            if (element == null) return -1;
            double h = GetParentZ(element)*0.3048;
            // The floor comes from the parent's height, not from the element.
            int pipeEdo2FloorType = NGFCFloorManager.FindFloor(h, false);
            int pipeIndex = RevitWriter.WriteEntity(entity);
            NGfc2RelAggregates pipe2FloorRel = new NGfc2RelAggregates();
            pipe2FloorRel.setRelatingObject(pipeEdo2FloorType);
            pipe2FloorRel.addRelatedObjects(pipeIndex);
            RevitWriter.WriteEntity(pipe2FloorRel);
            NGfc2RelAttach pipe2ValveFeatureElement = new NGfc2RelAttach();
            pipe2ValveFeatureElement.setRelatingObject(hostIndex);
            pipe2ValveFeatureElement.addRelatedObjects(pipeIndex);
            RevitWriter.WriteEntity(pipe2ValveFeatureElement);

            // Stored so GetEdoIndex returns the index written here.
            this.edoIndex = pipeIndex;
            return pipeIndex;
        }
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcHeatOtherEntsEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcHeatOtherEntsEdo2ElementMap.Clear();
        }
    }
}
