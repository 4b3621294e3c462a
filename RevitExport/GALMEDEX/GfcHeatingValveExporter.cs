/*
 * Exports valves and flanges as NGfc2HeatingValve and writes each distinct one only once. The
 * comparer treats two valves as equal when name, material, class and Stander match, and the map
 * caches the written index for each such kind until Clear. The exporter fills class, material and
 * diameter from the element, and link type from its name. It takes system type and insulation from
 * the parent host when there is one, then sets a flange flag and an elevation relative to the
 * floor.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
    //暖通阀门法兰
    class GfcHeatingValveComparer : IEqualityComparer<NGfc2HeatingValve>
    {
        public bool Equals(NGfc2HeatingValve left, NGfc2HeatingValve right)
        {
            if (left.getName() == right.getName()
                && left.getMaterial() == right.getMaterial()
                && left.getClass() == right.getClass()
                && left.getStander() == right.getStander())
            {
                return true;
            }
            return false;
        }
        public int GetHashCode(NGfc2HeatingValve obj)
        {
            // A constant hash puts every key in one bucket, so matching rests on Equals alone.
            return -1;
        }
    }
    class GfcHeatingValveEdo2ElementMap
    {
        static GfcHeatingValveComparer comparer = new GfcHeatingValveComparer();
        static Dictionary<NGfc2HeatingValve, int> dicVenPipe2Index = new Dictionary<NGfc2HeatingValve, int>(comparer);
        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (entity is NGfc2HeatingValve == false) return -1;
            NGfc2HeatingValve cur = entity as NGfc2HeatingValve;
            // An equal valve returns the first index, and nothing new is written.
            if (dicVenPipe2Index.ContainsKey(cur)) return dicVenPipe2Index[cur];
            int valveIndex = RevitWriter.WriteEntity(cur);
            dicVenPipe2Index.Add(cur, valveIndex);
            return valveIndex;
        }
        public static void Clear()
        {
            dicVenPipe2Index.Clear();
        }
    }
    class GfcHeatingValveExporter : GfcHostRelaionPointExporter
    {
        public override string NORMERIXType
        {
            get
            {
                return "阀门法兰(暖)";
            }
        }
        public GfcHeatingValveExporter() { }
        public GfcHeatingValveExporter(MEPCurveExtend element, int host) : base(element, host) { }
        protected override NGfc2Entity createEntity(Element element)
        {
            if (element == null) return null;
            NGfc2HeatingValve exportEntity = new NGfc2HeatingValve();
            exportEntity.setName(RevitWriter.WriteString(element.Name));//设置编码
            exportEntity.setOwnerID(element.Id.IntegerValue);
            exportEntity.setDescription(RevitWriter.WriteString(""));
            //采暖阀门
            string subNormerixType = GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(subNormerixType))
            {
                exportEntity.setClass(RevitWriter.WriteString(subNormerixType));
            }
            else
            {
                // Without a sub type, the element name doubles as the class.
                exportEntity.setClass(RevitWriter.WriteString(element.Name));//设置编码
            }
            string material = RevitPublicFun.GetParameterValueByName(element, "阀体材质");
            exportEntity.setMaterial(RevitWriter.WriteString(material));
            string diameter = RevitPublicFun.GetParameterValueByName(element, "公称直径");
            exportEntity.setStander(RevitWriter.WriteString(diameter));
            // Link type is the third dash-separated name part: "A-B-C" gives "C", and a shorter
            // name gives empty.
            exportEntity.setLinkType(RevitWriter.WriteString(FindString(element.Name, 2)));
            string systemType = "";
            // Without a parent, system type and insulation stay empty and thickness stays "0.0".
            if (parent != null)
            {
                systemType = RevitPublicFun.GetParameterValueByName(parent.Host, "系统类型");
            }
            exportEntity.setSystemType(RevitWriter.WriteString(systemType));
            string protectMaterial = ""; ;
            if (parent != null)
            {
                protectMaterial = RevitPublicFun.GetParameterValueByName(parent.Host, "保温材质");
            }
            exportEntity.setProtectLayerMaterial( RevitWriter.WriteString(protectMaterial));
            exportEntity.setProtectMaterial(RevitWriter.WriteString(protectMaterial));
            string strProtThick = "0.0";
            if (parent != null)
            {
                strProtThick = RevitPublicFun.GetParameterValueByName(parent.Host, "隔热层厚度");
            }
            exportEntity.setProtectThickness( Convert.ToDouble(strProtThick));
            // Names containing 法兰 are typed "1", all others "0".
            if (element.Name.Contains("法兰")) exportEntity.setType(RevitWriter.WriteString("1"));
            else exportEntity.setType(RevitWriter.WriteString("0"));
            // Feet to metres for the floor lookup; the elevation is the insert point height scaled
            // by LinearScale/1000, less that floor's structural elevation.
            double h = GetParentZ(element) * 0.3048;
            NGfc2Floor topFloor = NGFCFloorManager.FindFloorObject(h);
            double developElev = GetInsetPt(element).Z * Revit2GFCModel.ProjectSetting.LinearScale / 1000 - topFloor.getStructuralElevation();
            exportEntity.setPipeDevElev(RevitWriter.WriteElev(developElev));

            return exportEntity;
        }
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcHeatingValveEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcHeatingValveEdo2ElementMap.Clear();
        }

    }
}
