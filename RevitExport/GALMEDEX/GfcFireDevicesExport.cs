/*
 * Turns fire equipment family instances into NGfc2FireDevice entities and writes each distinct one
 * only once. FireDevicesExporter.createEntity fills name, class, standard, system type and
 * elevation. exportElement passes the entity to GfcFireDevices2ElementMap, whose static dictionary
 * returns the stored index of an equal device or writes the new one. The dictionary keeps its
 * entries until ClearEdoMap empties it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class GfcFireDevicesComparer : IEqualityComparer<NGfc2FireDevice>
    {
        public bool Equals(NGfc2FireDevice left, NGfc2FireDevice right)
        {
            // createEntity sets SelfHeight to 0 for every device, so devices it builds match on
            // name, class and stander.
            if (left.getName() == right.getName()
                 && left.getClass() == right.getClass()
                 && left.getSelfHeight() == right.getSelfHeight()
              && left.getStander() == right.getStander()
                )
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(NGfc2FireDevice obj)
        {
            // A fixed hash puts every device in one bucket, so Equals alone decides a match.
            return -1;
        }
    }


    class GfcFireDevices2ElementMap
    {
        static GfcFireDevicesComparer gfcFireDevicesComparer = new GfcFireDevicesComparer();

        private static Dictionary<NGfc2FireDevice, int> dicFireHydrant2Index = new Dictionary<NGfc2FireDevice, int>(gfcFireDevicesComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2FireDevice))
            {
                return -1;
            }

            NGfc2FireDevice gfcFireDevices = entity as NGfc2FireDevice;
            if (dicFireHydrant2Index.ContainsKey(gfcFireDevices))
            {
                return dicFireHydrant2Index[gfcFireDevices];
            }

            int index = RevitWriter.WriteEntity(gfcFireDevices);
            dicFireHydrant2Index.Add(gfcFireDevices, index);
            return index;
        }

        public static void Clear()
        {
            dicFireHydrant2Index.Clear();
        }
    }

    class FireDevicesExporter : GfcPointEntityExporter
    {
        public FireDevicesExporter() : base()
        {
        }

        public override string NORMERIXType { get { return "Fire Equipment(Fire)"; } }

        protected override NGfc2Entity createEntity(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return null;
            }

            NGFCFloorManager.FindFloor(element);

            NGfc2FireDevice gfcFireDevices = new NGfc2FireDevice();

            gfcFireDevices.setOwnerID(element.Id.IntegerValue);

            gfcFireDevices.setDescription(RevitWriter.WriteString(""));
            gfcFireDevices.setName(RevitWriter.WriteString(element.Name));
            string curSubType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(curSubType))
            {
                gfcFireDevices.setClass(RevitWriter.WriteString(curSubType));
            }
            else
            {
                // Without a sub-type, the class falls back to the part of the element name that
                // FindString gives at position 0. The standard likewise falls back to position 1
                // when the Type parameter is empty.
                gfcFireDevices.setClass(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));
            }

            string standard = RevitPublicFun.GetParameterValueByName(element, "Type");
            if (standard.Equals(""))
            {
                standard = GfcEntityExporter.FindString(element.Name, 1);
            }
            gfcFireDevices.setStander(RevitWriter.WriteString(standard));
            gfcFireDevices.setSelfHeight(0);

            // System Classification is used only when System Type is empty.
            string systemType = RevitPublicFun.GetParameterValueByName(element, "System Type");
            if (systemType.Equals(""))
            {
                systemType = RevitPublicFun.GetParameterValueByName(element, "System Classification");
            }
            gfcFireDevices.setSystemType(RevitWriter.WriteString(systemType));

            double devElev = 0.0;
            // When InsertPt is set, both the floor and the height come from it. Otherwise the
            // floor is found from the element and the height from its location point. The height
            // goes through FeetConvert2Meter and has the floor's structural elevation subtracted,
            // so a point at 6 over a floor at 4.5 gives 1.5.
            if (null != InsertPt)
            {
                NGfc2Floor pFloor = NGFCFloorManager.FindFloorObject(InsertPt.Z * Revit2GFCModel.ProjectSetting.LinearScale / 1000);
                devElev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z) - pFloor.getStructuralElevation();
            }
            else
            {
                NGfc2Floor pFloor = NGFCFloorManager.FindFloorObject(element);
                devElev = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z) - pFloor.getStructuralElevation();
            }

            gfcFireDevices.setDevElev(RevitWriter.WriteElev(devElev));

            return gfcFireDevices;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcFireDevices2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            GfcFireDevices2ElementMap.Clear();
        }
    }
}
