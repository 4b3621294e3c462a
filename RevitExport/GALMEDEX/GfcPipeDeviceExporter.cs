/*
 * Exports plumbing equipment as NGfc2PipeDevice entities and writes each distinct one only once.
 * createEntity takes name, class, stander and system classification from the element and computes
 * an elevation relative to a floor. exportElement hands the entity to a static map keyed by name,
 * class, stander and self height. The map returns an earlier equal entity's index, or writes this
 * one and records it. It lives across exports until ClearEdoMap empties it.
 */
namespace RevitExport.GALMEDEX
{
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Plumbing;
    using braletor.objectbufnet;

    internal class GfcPipeDeviceComparer : IEqualityComparer<NGfc2PipeDevice>
    {
        //需要重写的方法分别是Equals，GetHashCode
        public bool Equals(NGfc2PipeDevice left, NGfc2PipeDevice right)
        {
            //当返回true的时候视为一个相同对象
            if (left.getName() == right.getName() && left.getClass() == right.getClass()
                && left.getStander() == right.getStander()
                && left.getSelfHeight() == right.getSelfHeight())
                return true;
            else
                return false;
        }

        /// <summary>
        /// Constant hash: all devices share one bucket, and Equals alone decides every match.
        /// </summary>
        public int GetHashCode(NGfc2PipeDevice obj)
        {
            return -1;
        }
    }

    internal class GfcPipeDeviceEdo2ElementMap
    {
        private readonly static GfcPipeDeviceComparer gfcPipeDeviceComparer = new GfcPipeDeviceComparer();
        /// <summary>
        /// Static, so every exporter instance shares one map.
        /// </summary>
        private static Dictionary<NGfc2PipeDevice, int> dicPipeDevice2Index = new Dictionary<NGfc2PipeDevice, int>(gfcPipeDeviceComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2PipeDevice))
                return -1;

            NGfc2PipeDevice dEntity = entity as NGfc2PipeDevice;
            // Equal devices reuse the first device's index, so a later device's owner ID,
            // elevation and system type are not written.
            if (dicPipeDevice2Index.ContainsKey(dEntity))
                return dicPipeDevice2Index[dEntity];

            int index = RevitWriter.WriteEntity(dEntity);
            dicPipeDevice2Index.Add(dEntity, index);
            return index;
        }

        public static void Clear()
        {
            dicPipeDevice2Index.Clear();
        }
    }

    internal class GfcPipeDeviceExporter : GfcPointEntityExporter
    {
        public GfcPipeDeviceExporter()
        {
        }

        public override string NORMERIXType
        {
            get
            {
                return "Equipment(PS)";
            }
        }

        protected override NGfc2Entity createEntity(Element element)
        {
            if (element == null)
                return null;

            NGfc2PipeDevice pipeDevice = new NGfc2PipeDevice();
            pipeDevice.setName(RevitWriter.WriteString(element.Name));
            pipeDevice.setOwnerID(element.Id.IntegerValue);

            // Class is the sub-type found for the element, or the element name when that is null
            // or empty.
            string sClass = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(sClass))
            {
                pipeDevice.setClass(RevitWriter.WriteString(sClass));
            }
            else
            {
                pipeDevice.setClass(RevitWriter.WriteString(element.Name));
            }

            // Self height, set just below, is fixed at 0. Among entities from this exporter, the
            // comparer's height check therefore always matches, and devices differ only by name,
            // class and stander.
            pipeDevice.setDescription(RevitWriter.WriteString(""));

            //高度
            pipeDevice.setSelfHeight(0);
            //标高
            double reElevation = 0;
            //地下构建的的点符号,回传小go点会悬空
            if (this.InsertPt != null)
            {
                // With an insertion point, the floor is looked up at its Z times 0.3048. The
                // elevation is the converted Z minus that floor's structural elevation; for
                // example, a converted Z of 3.5 over a floor at 3.0 gives 0.5.
                NGfc2Floor mFloor = NGFCFloorManager.FindFloorObject(this.InsertPt.Z * 0.3048, false);
                reElevation = RevitPublicFun.FeetConvert2Meter(this.InsertPt.Z) - mFloor.getStructuralElevation();
            }
            else
            {
                // Without an insertion point, the floor comes from the element itself and the Z
                // from its LocationPoint, which the element must then have.
                NGfc2Floor mFloor = NGFCFloorManager.FindFloorObject(element, false);
                reElevation = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z) - mFloor.getStructuralElevation();
            }
            pipeDevice.setDevElev(RevitWriter.WriteElev(reElevation));

            //规格型号
            string pStander = element.Name;

            // Stander is the element name, so in the comparer two devices with the same name also
            // match on stander.
            pipeDevice.setStander(RevitWriter.WriteString(pStander));
            //系统类别

            string pSystemType = RevitPublicFun.GetParameterValueByContainsName(element, "System Classification");
            pipeDevice.setSystemType(RevitWriter.WriteString(pSystemType));

            return pipeDevice;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcPipeDeviceEdo2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            GfcPipeDeviceEdo2ElementMap.Clear();
        }
    }
}
