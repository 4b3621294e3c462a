/*
 * Turns a Revit family instance into a fire hydrant record and sends it to a shared map that
 * writes each distinct hydrant only once. createEntity fills in the name, class, standard, self
 * height, system type and the elevation above the floor's structural elevation. exportElement
 * passes the finished record to GfcWeakCurDev2ElementMap, which either writes it or returns the
 * index of an equal hydrant written earlier. ClearEdoMap empties that static map, so indices from
 * one export do not carry into the next.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class FireHydrantExporter : GfcPointEntityExporter
        {

            public FireHydrantExporter()
            {
            }



            #region GfcPointEntityExporter 成员

            public override string NORMERIXType
            {
                get { return "消火栓(消)"; }
            }

            #endregion

            /// <summary>
            /// Returns null for anything that is not a FamilyInstance, so other element kinds yield
            /// no hydrant record.
            /// </summary>
            protected override NGfc2Entity createEntity(Element element)
            {
                if (!(element is FamilyInstance))
                    return null;

                NGFCFloorManager.FindFloor(element, false);
                NGfc2FireHydrant gfcFireHydrant = new NGfc2FireHydrant();

                gfcFireHydrant.setOwnerID(element.Id.IntegerValue);
                gfcFireHydrant.setDescription(RevitWriter.WriteString(""));
                gfcFireHydrant.setName(RevitWriter.WriteString(element.Name));

                // A sub-type found for the element in the current export data takes priority for
                // the class; with none, the element name is used.
                string normerixType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
                if (!string.IsNullOrEmpty(normerixType))
                {
                    gfcFireHydrant.setClass(RevitWriter.WriteString(normerixType));
                }
                else
                {
                    gfcFireHydrant.setClass(RevitWriter.WriteString(element.Name));
                }
                // The standard is the piece of the element name that FindString returns for index
                // 1.
                gfcFireHydrant.setStander(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));

                string heightStr = RevitPublicFun.GetParameterValueByName(element, "A");
                int h = 0;
                // int.TryParse leaves h at 0 when the text is empty or not a whole number, so
                // "1200" gives 1200 but "1200.5" gives 0.
                int.TryParse(heightStr, out h);
                gfcFireHydrant.setSelfHeight(h);

                string systemType = RevitPublicFun.GetParameterValueByName(element, "系统分类");

                // An empty system parameter falls back to the piece of the element name that
                // FindString returns for index 0.
                if (systemType.Equals(""))
                {
                    systemType = GfcEntityExporter.FindString(element.Name, 0);
                }
                gfcFireHydrant.setSystemType(RevitWriter.WriteString(systemType));

                double elev = 0.0;
                // When the base class has an insert point, its Z is used; otherwise the element's
                // own location point supplies the height.
                if (InsertPt != null)
                {
                    // Z is in feet and is multiplied by 0.3048 to look up the floor in metres. For
                    // example, Z = 10 ft gives 3.048 m, and a floor at 3.0 m gives elev 0.048.
                    NGfc2Floor floor = NGFCFloorManager.FindFloorObject(InsertPt.Z * 0.3048, false);
                    elev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z) - floor.getStructuralElevation();
                }
                else
                {
                    NGfc2Floor floor = NGFCFloorManager.FindFloorObject(element, false);
                    // This branch needs the element to be placed by a LocationPoint, because it
                    // reads location.Point directly.
                    LocationPoint location = element.Location as LocationPoint;
                    XYZ pt = location.Point;
                    elev = RevitPublicFun.FeetConvert2Meter(pt.Z) - floor.getStructuralElevation();
                }

                gfcFireHydrant.setDevElev(RevitWriter.WriteElev(elev));

                return gfcFireHydrant;
            }

            /// <summary>
            /// Returns the index of an equal hydrant that was already written, or writes this one
            /// and returns its new index.
            /// </summary>
            protected override int exportElement(NGfc2Entity entity)
            {
                return GfcWeakCurDev2ElementMap.FindEdoElement(entity);
            }

            public override void ClearEdoMap()
            {
                GfcWeakCurDev2ElementMap.Clear();
            }
        }
}
