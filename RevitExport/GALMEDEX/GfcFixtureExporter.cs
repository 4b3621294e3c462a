/*
 * Turns Revit family instances into sanitary-ware fixture entities for export. It fills in name,
 * class, elevation relative to the floor and system type, then hands each result to the shared
 * fixture map so equal fixtures are written once. ClearEdoMap resets that map so indices from a
 * previous model are not reused.
 */
using Autodesk.Revit.DB.Plumbing;
using System;

namespace RevitExport.GALMEDEX
{
    public class GfcFixtureExporter : GfcPointEntityExporter
    {
        public override string NORMERIXType
        {
            get { return "Sanitary Ware(PS)"; }
        }

        protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
        {
            // Anything other than a FamilyInstance yields null.
            if (!(element is Autodesk.Revit.DB.FamilyInstance))
            {
                return null;
            }
            NGFCFloorManager.FindFloor(element, false);
            NGfc2Fixture FU = new NGfc2Fixture();
            FU.setDescription(RevitWriter.WriteString(""));
           FU.setName(RevitWriter.WriteString(element.Name));
            FU.setOwnerID(element.Id.IntegerValue);
            string strType = GetSubNormerixType(GfcExporter.CurData, element);
            // The class prefers the sub-type looked up from the current export data and falls back
            // to the element name when that is empty.
            if (!String.IsNullOrEmpty(strType))
            {
                FU.setClass(RevitWriter.WriteString(strType));
            }
            else
            {
                FU.setClass(RevitWriter.WriteString(element.Name));
            }
            double setDevElev = 0.00;
            // Elevation is the element's height in meters minus the structural elevation of its
            // floor. With InsertPt.Z = 10 ft, 10 × 0.3048 = 3.048 m, and a floor at 3.0 m gives
            // 0.048.
            if (InsertPt != null)
            {
                var floor = NGFCFloorManager.FindFloorObject(InsertPt.Z * 0.3048, false);
                var setDevElevRev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z);
                double floorElev = floor.getStructuralElevation();
                setDevElev = setDevElevRev - floorElev;
            }
            else
            {
                // Without an insertion point, the element's own LocationPoint supplies Z, so this
                // branch relies on the element being point-located.
                var floor = NGFCFloorManager.FindFloorObject(element, false);
                setDevElev = RevitPublicFun.FeetConvert2Meter(((element.Location) as Autodesk.Revit.DB.LocationPoint).Point.Z) - floor.getStructuralElevation();
            }
            FU.setDevElev(RevitWriter.WriteElev(setDevElev));
            FU.setStander(RevitWriter.WriteString(""));
            string systemType = RevitPublicFun.GetParameterValueByName(element, "System Type");
            FU.setSystemType(RevitWriter.WriteString(systemType));
            return FU;
        }
        /// <summary>
        /// Returns the cached index of an equal fixture, or writes this one and returns its new
        /// index.
        /// </summary>
        protected override int exportElement(NGfc2Entity entity)
        {
            //节点去重在这里写
            return GfcFixtureEdo2ElementMap.FindEdoElement(entity);
        }
        //加载RVT文件时，先清空字典
        public override void ClearEdoMap()
        {
            GfcFixtureEdo2ElementMap.Clear();
        }
    }
}
