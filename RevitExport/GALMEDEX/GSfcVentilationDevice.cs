/*
 * Turns a Revit ventilation-equipment element into an NGfc2VentilationDevice and writes it only
 * once for each distinct device. createEntity fills the entity from the element's name, sub-type,
 * location height and "System Classification" parameter. exportElement passes the finished entity
 * to GfcVentilationDeviceEdo2ElementMap. The map keeps a static dictionary that outlives any one
 * exporter instance until ClearEdoMap empties it. Devices that match on name, class and stander
 * get the index of the first one written.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using Revit2GFCModel;
using Autodesk.Revit.DB.Mechanical;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// Two devices count as the same when the values returned by getName, getClass and getStander
    /// are equal under ==; the object's other fields are ignored.
    /// </summary>
    class GfcVentilationDeviceComparer : IEqualityComparer<NGfc2VentilationDevice>
    {

        public bool Equals(NGfc2VentilationDevice left, NGfc2VentilationDevice right)
        {
            if (left.getName() == right.getName() && left.getClass() == right.getClass() && left.getStander() == right.getStander())
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(NGfc2VentilationDevice obj)
        {
            // A constant hash puts every key in one bucket, so the dictionary decides matches by
            // calling Equals against each stored key.
            return -1;
        }
    }

    class GfcVentilationDeviceEdo2ElementMap
    {

        static GfcVentilationDeviceComparer gfcVentilationDeviceComparer = new GfcVentilationDeviceComparer();
        /// <summary>
        /// Static and shared by every GfcVentilationDeviceExporter; entries stay until Clear is
        /// called.
        /// </summary>
        static Dictionary<NGfc2VentilationDevice, int> dicVentilationDevice2Index = new Dictionary<NGfc2VentilationDevice, int>(gfcVentilationDeviceComparer);


        /// <summary>
        /// Returns -1 for any entity that is not an NGfc2VentilationDevice. Otherwise it returns
        /// the stored index of an equal device, or writes this one and records the new index. For
        /// example, two elements with the same name, class and stander produce one written entity,
        /// and both get its index.
        /// </summary>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2VentilationDevice))
            {
                return -1;
            }

            NGfc2VentilationDevice obj = entity as NGfc2VentilationDevice;

            if (dicVentilationDevice2Index.ContainsKey(obj))
            {
                return dicVentilationDevice2Index[obj];
            }
            else
            {
                int iEntIndex = RevitWriter.WriteEntity(obj);
                dicVentilationDevice2Index.Add(obj, iEntIndex);

                return iEntIndex;
            }

        }


        public static void Clear()
        {
            dicVentilationDevice2Index.Clear();
        }

    }

    class GfcVentilationDeviceExporter : GfcPointEntityExporter
    {
        public override string NORMERIXType
        {
            get
            {
                return "Equipment(ACMV)";
            }
        }
        /// <summary>
        /// Builds the entity without writing it; the elevation is measured relative to the
        /// structural elevation of the floor found for the element.
        /// </summary>
        protected override NGfc2Entity createEntity(Element element)
        {
            NGfc2VentilationDevice ventilationDevice = new NGfc2VentilationDevice();
            ventilationDevice.setName(RevitWriter.WriteString(element.Name));
            ventilationDevice.setOwnerID(element.Id.IntegerValue);


            //说明
            ventilationDevice.setDescription(RevitWriter.WriteString(""));

            // The class is the sub-type from the current export data when one exists, and the
            // element name otherwise.
            string strsubType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(strsubType))
            {
                ventilationDevice.setClass(RevitWriter.WriteString(strsubType));
            }
            else
            {
                ventilationDevice.setClass(RevitWriter.WriteString(element.Name));
            }

            ventilationDevice.setSelfHeight(0);
            double dDevElev = 0;
            // Without an insert point, the height comes from the element's LocationPoint and the
            // floor from the element itself. With one, the insert point's Z is converted from feet
            // to metres (×0.3048) to find the floor. Either way dDevElev is that height in metres
            // minus the floor's structural elevation, e.g. 12.5 m − 9.0 m = 3.5 m.
            if (InsertPt == null)
            {
                NGfc2Floor structureElevationFloor = NGFCFloorManager.FindFloorObject(element);
                dDevElev = RevitPublicFun.FeetConvert2Meter(((LocationPoint)element.Location).Point.Z) - structureElevationFloor.getStructuralElevation();
            }
            else
            {
                NGfc2Floor structureElevationFloor = NGFCFloorManager.FindFloorObject(InsertPt.Z * 0.3048);
                dDevElev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z) - structureElevationFloor.getStructuralElevation();
            }

            ventilationDevice.setDevElev(RevitWriter.WriteElev(dDevElev));

            // The stander value is the element name, the same value the comparer checks alongside
            // name and class.
            ventilationDevice.setStander(RevitWriter.WriteString(element.Name));
            string strSysClasifi = RevitPublicFun.GetParameterValueByName(element, "System Classification");
            ventilationDevice.setSystemType(RevitWriter.WriteString(strSysClasifi));


            return ventilationDevice;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcVentilationDeviceEdo2ElementMap.FindEdoElement(entity);

        }

        /// <summary>
        /// Empties the shared dictionary, so later exports write devices again instead of reusing
        /// earlier indices.
        /// </summary>
        public override void ClearEdoMap()
        {
            GfcVentilationDeviceEdo2ElementMap.Clear();
        }
    }
}
