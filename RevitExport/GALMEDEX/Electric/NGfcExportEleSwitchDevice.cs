/*
 * Turns Revit family instances into switch or socket device entities for GFC export, writes each
 * one out and ties it to a floor through an aggregation relation. createEntity fills the entity
 * from the element's name, an optional sub-type lookup and its height above its floor. exportEdo
 * writes the entity and records the returned index in edoIndex. exportElement writes each device
 * only once by caching ids in a static dictionary, which is shared by all exporter instances and
 * keeps its entries until ClearEdoMap empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX.Electric
{
    class GfcSwitchDevEdo2ElementMap
    {
        private static GfcSwitchDevComparer GfcSwitchDevComparer = new GfcSwitchDevComparer();
        /// <summary>
        /// Keys are matched through the custom comparer, so devices the comparer treats as equal
        /// share one written id.
        /// </summary>
        private static Dictionary<NGfc2SwitchDevice, int> dicSwitchDev2Index = new Dictionary<NGfc2SwitchDevice, int>(GfcSwitchDevComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2SwitchDevice))
            {
                return -1;
            }
            NGfc2SwitchDevice aSwitchDev = entity as NGfc2SwitchDevice;

            if (dicSwitchDev2Index.ContainsKey(aSwitchDev))
            {
                return dicSwitchDev2Index[aSwitchDev];
            }
            else
            {
                // The first time a device is seen it is written and its id is cached, and later
                // equal devices get that id back without another write.
                int id = RevitWriter.WriteEntity(aSwitchDev);
                dicSwitchDev2Index.Add(aSwitchDev, id);
                return id;
            }
        }

        public static void Clear()
        {
            dicSwitchDev2Index.Clear();
        }
    }

    class GfcSwitchDevExporter : GfcPointEntityExporter
    {
        public override string NORMERIXType
        {
            get { return "Switch_Socket(Elec)"; }
        }

        protected override int exportEdo(Element element, NGfc2Entity entity)
        {
            if (element == null)
            {
                return -1;
            }

            int floorID = -1;
            if (InsertPt != null)
            {
                // InsertPt.Z is taken as feet and converted to metres before the floor lookup, so
                // 10 ft becomes 3.048 m.
                floorID = NGFCFloorManager.FindFloor(InsertPt.Z * 0.3048, false);
            }
            else
            {
                floorID = NGFCFloorManager.FindFloor(element, false);
            }

            int nEdoID = RevitWriter.WriteEntity(entity);

            // The relation names the floor as the relating object and the newly written entity as
            // the related object.
            NGfc2RelAggregates relObj = new NGfc2RelAggregates();
            relObj.setRelatingObject(floorID);
            relObj.addRelatedObjects(nEdoID);
            RevitWriter.WriteEntity(relObj);

            edoIndex = nEdoID;
            return nEdoID;
        }

        protected override NGfc2Entity createEntity(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return null;
            }

            NGfc2SwitchDevice entNGfc2SwitchDevice = new NGfc2SwitchDevice();

            entNGfc2SwitchDevice.setOwnerID(element.Id.IntegerValue);

            entNGfc2SwitchDevice.setDescription(RevitWriter.WriteString(""));

            entNGfc2SwitchDevice.setName(RevitWriter.WriteString(element.Name));

            string strGLDType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);

            if (!string.IsNullOrEmpty(strGLDType))
            {
                entNGfc2SwitchDevice.setSwitchType(RevitWriter.WriteString(strGLDType));
            }
            else
            {
                // With no configured sub-type, the switch type comes from FindString on the
                // element name with index 1, while the system type below uses index 0.
                entNGfc2SwitchDevice.setSwitchType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
            }

            string strSystemType = GfcEntityExporter.FindString(element.Name, 0);
            entNGfc2SwitchDevice.setSystemType(RevitWriter.WriteString(strSystemType));
            entNGfc2SwitchDevice.setCircuitNumber(RevitWriter.WriteString(""));

            string strType = "0";
            // The check is case-sensitive, so a name containing "outlet" in lower case keeps type
            // "0".
            if (element.Name.Contains("Outlet"))
            {
                strType = "1";
            }
            entNGfc2SwitchDevice.setType(RevitWriter.WriteString(strType));

            NGfc2Floor aFloorObj = NGFCFloorManager.FindFloorObject(element, false);
            // The device point is converted to metres and the floor's structural elevation is
            // subtracted, so a point at 4.5 m on a floor at 3.0 m gives 1.5.
            double dElev = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z) - aFloorObj.getStructuralElevation();
            entNGfc2SwitchDevice.setDevElev(RevitWriter.WriteElev(dElev));

            return entNGfc2SwitchDevice;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcSwitchDevEdo2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            GfcSwitchDevEdo2ElementMap.Clear();
        }
    }
}
