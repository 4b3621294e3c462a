/*
 * Turns a Revit family instance into a fire protection device record and writes each distinct
 * device once through a shared map. createEntity fills in the name, class, standard, system type,
 * a fixed type of "0" and the elevation above the floor's structural elevation. exportElement
 * hands the record to GfcFireProtection2ElementMap, and ClearEdoMap resets that static map between
 * exports.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class FireProtectionExporter : GfcPointEntityExporter
    {

        public FireProtectionExporter()
        {
        }

        #region GfcPointEntityExporter 成员

        public override string NORMERIXType
        {
            get { return "Fire Device(Fire)"; }
        }

        #endregion

        /// <summary>
        /// Returns null for anything that is not a FamilyInstance, so only placed families become
        /// devices.
        /// </summary>
        protected override NGfc2Entity createEntity(Element element)
        {
            if (!(element is FamilyInstance))
                return null;

            NGFCFloorManager.FindFloor(element, false);
            NGfc2FireProtection gfcFireProtection = new NGfc2FireProtection();
            gfcFireProtection.setOwnerID(element.Id.IntegerValue);
            gfcFireProtection.setDescription(RevitWriter.WriteString(""));
            gfcFireProtection.setName(RevitWriter.WriteString(element.Name));

            string normerixType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(normerixType))
            {
                gfcFireProtection.setClass(RevitWriter.WriteString(normerixType));
            }
            else
            {
                gfcFireProtection.setClass(RevitWriter.WriteString(element.Name));
            }

            // The standard is the text of the parameter named "Type".
            string stander = RevitPublicFun.GetParameterValueByName(element, "Type");
            gfcFireProtection.setStander(RevitWriter.WriteString(stander));

            string systemType = RevitPublicFun.GetParameterValueByName(element, "System Type");

            // An empty "System Type" falls back to the piece of the element name that FindString
            // returns for index 0.
            if (systemType.Equals(""))
            {
                systemType = GfcEntityExporter.FindString(element.Name, 0);
            }
            gfcFireProtection.setSystemType(RevitWriter.WriteString(systemType));
            gfcFireProtection.setType(RevitWriter.WriteString("0"));

            double elev = 0.0;
            // Uses the base class's insert point if it is set, otherwise the element's
            // LocationPoint. Either Z is converted from feet to metres, so 20 ft gives 6.096 m
            // before the floor's structural elevation is subtracted.
            if (InsertPt != null)
            {
                NGfc2Floor floor = NGFCFloorManager.FindFloorObject(InsertPt.Z * 0.3048, false);
                elev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z) - floor.getStructuralElevation();
            }
            else
            {
                NGfc2Floor floor = NGFCFloorManager.FindFloorObject(element, false);
                LocationPoint location = element.Location as LocationPoint;
                XYZ pt = location.Point;
                elev = RevitPublicFun.FeetConvert2Meter(pt.Z) - floor.getStructuralElevation();
            }

            gfcFireProtection.setDevElev(RevitWriter.WriteElev(elev));

            return gfcFireProtection;
        }

        /// <summary>
        /// Returns the index of an earlier equal device, or writes this one and returns its new
        /// index.
        /// </summary>
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcFireProtection2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            GfcFireProtection2ElementMap.Clear();
        }

    }
}
