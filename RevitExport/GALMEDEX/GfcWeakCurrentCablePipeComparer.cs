/*
 * Turns a Revit conduit or cable tray element into an NGfc2WeakCurrentCablePipe and writes each
 * distinct pipe only once. GfcWeakCurrentCablePipeExporter.createEntity reads names, sizes and end
 * heights from the element. exportElement then passes the entity to
 * GfcWeakCurrentCablePipeEdo2ElementMap. That map returns the index of an equal pipe already
 * written, or writes this one through RevitWriter.WriteEntity and remembers the index. The map is
 * static and persists across exporter instances until ClearEdoMap empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ExtensibleStorage;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// Only type, name, pipe material, diameter, bridge material, height and metal raceway material
    /// decide equality. Owner ID, circuit number, class, lay type, level type and both end
    /// elevations are ignored, so two pipes that differ only in those share one written entity.
    /// </summary>
    internal class GfcWeakCurrentCablePipeComparer : IEqualityComparer<NGfc2WeakCurrentCablePipe>
    {
        //equals方法相等判断条件，如果两个Family所有宙性值都一样，则认为相等
        public bool Equals(NGfc2WeakCurrentCablePipe left, NGfc2WeakCurrentCablePipe right)
        {
            if (left.getType() != right.getType())
            {
                return false;
            }

            bool bIsEqual = false;
            // Name and material fields were set from RevitWriter.WriteString indices, and
            // WriteString returns one index per distinct string while its cache lives, so equal
            // text compares equal here. Diameter and height are compared exactly, with no
            // tolerance.
            if (left.getName() == right.getName() && left.getPipeMaterial() == right.getPipeMaterial() &&
                left.getDiameter() == right.getDiameter() &&
                left.getBridgeMaterial() == right.getBridgeMaterial() && left.getEntHeight() == right.getEntHeight() &&
                left.getMetalRacewayMaterial() == right.getMetalRacewayMaterial())
            {
                bIsEqual = true;
            }

            return bIsEqual;
        }

        /// <summary>
        /// Every object gets the same hash, so the dictionary keeps all keys in one bucket. A match
        /// is found only by calling Equals against each stored pipe in turn, so lookups grow
        /// linearly with the number of distinct pipes.
        /// </summary>
        public int GetHashCode(NGfc2WeakCurrentCablePipe obj)
        {
            return -1;
        }
    }

    internal class GfcWeakCurrentCablePipeEdo2ElementMap
    {
        /// <summary>
        /// The comparer and the dictionary below are static, so the cache of written pipes is
        /// shared by every exporter instance and lasts until Clear is called.
        /// </summary>
        private static GfcWeakCurrentCablePipeComparer comparer = new GfcWeakCurrentCablePipeComparer();

        //加快目录搜索时间
        private static Dictionary<NGfc2WeakCurrentCablePipe, int> dicVenPipe2Index =
            new Dictionary<NGfc2WeakCurrentCablePipe, int>(comparer);

        /// <summary>
        /// //使用参数族构件的经验交换机构->两个构件的Parameters+TypeParameters+FamilyName作为区分依据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Any other entity type gets -1 and nothing is written.
            if (!(entity is NGfc2WeakCurrentCablePipe))
            {
                return -1;
            }

            NGfc2WeakCurrentCablePipe venPipe = entity as NGfc2WeakCurrentCablePipe;
            // ContainsKey and the indexer each run the same Equals scan. The stored index is the
            // one WriteEntity returned for the first equal pipe.
            if (dicVenPipe2Index.ContainsKey(venPipe))
            {
                return dicVenPipe2Index[venPipe];
            }
            else
            {
                // WriteEntity throws InvalidOperationException unless RevitWriter is open, and in
                // that case nothing is cached.
                int nVen = RevitWriter.WriteEntity(venPipe);
                dicVenPipe2Index.Add(venPipe, nVen);
                return nVen;
            }
        }

        public static void Clear()
        {
            dicVenPipe2Index.Clear();
        }
    }


    internal class GfcWeakCurrentCablePipeExporter : GfcLineEntityExporter
    {
        public override string NORMERIXType
        {
            get { return "电缆导管(弱)"; }
        }

        public GfcWeakCurrentCablePipeExporter()
        {
        }

        public GfcWeakCurrentCablePipeExporter(XYZ startArgu, XYZ endArgu) : base(startArgu, endArgu)
        {
        }

        protected override NGfc2Entity createEntity(Element element)
        {
            // The line type comes from the sub type recorded for the element in
            // GfcExporter.CurData, or from category and name when that is empty. It is written as
            // its integer value at the end.
            ElectricLineType ltype = RevitPublicFun.GetElectricLineType(GfcExporter.CurData, element);
            NGfc2WeakCurrentCablePipe screator = new NGfc2WeakCurrentCablePipe();


            // Every text field goes through WriteString, so the entity holds string indices rather
            // than text.
            screator.setName(RevitWriter.WriteString(element.Name));
            screator.setOwnerID(element.Id.IntegerValue);
            // Bridge, metal raceway and pipe material all take FindString(element.Name, 1), so
            // these three always hold the same value. Class, lay type and wire standard take other
            // pieces of the same name.
            screator.setBridgeMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
            screator.setCircuitNumber(RevitWriter.WriteString(""));
            screator.setClass(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));
            screator.setDescription(RevitWriter.WriteString(""));
            screator.setElectricalWireStander(RevitWriter.WriteString(GfcEntityExporter.FindStringLast(element.Name, 4)));
            screator.setLayType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 3)));
            screator.setMetalRacewayMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
            screator.setPipeMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));

            double radius = 0.0;
            string strDiameter = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM);
            if (strDiameter.Equals(""))
            {
                strDiameter = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM);
            }
            else
            {
                radius = System.Convert.ToDouble(strDiameter) / 2000;
            }

            screator.setDiameter(System.Convert.ToDouble(strDiameter));

            //高度
            string strHeight = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM);
            // A missing tray height becomes 0 so the conversions below do not fail.
            if (strHeight.Equals(""))
            {
                strHeight = "0.0";
            }

            screator.setEntHeight(System.Convert.ToDouble(strHeight));

            //半径为空才计算高度的一半
            if (RevitPublicFun.IsAlmostEqual(radius, 0))
            {
                // Elements without a conduit diameter use half their height as the radius; for
                // example, a 100 mm high tray gives 0.05.
                radius = System.Convert.ToDouble(strHeight) / 2000;
            }

            // start and end come from the base exporter. Their Z values are scaled through
            // FeetConvert2Meter so they can be compared with the floor's structural elevation
            // below.
            double ptBottomZ = RevitPublicFun.FeetConvert2Meter(start.Z);
            double ptTopZ = RevitPublicFun.FeetConvert2Meter(end.Z);

            double bottom = System.Math.Min(ptBottomZ, ptTopZ);
            double top = System.Math.Max(ptBottomZ, ptTopZ);

            //计算投影后的高度，几何体高度跟斜率有关
            double angleCos = RevitPublicFun.GetLineAngleCos(start, end);

            //依据立管属性进行数据输出
            double ptHeight = bottom;

            // The floor is chosen from the lower end before any offset is applied.
            NGfc2Floor gglFloor = NGFCFloorManager.FindFloorObject(ptHeight, false);

            // Level type 0 raises both heights by radius times the slope cosine, and 2 lowers them
            // by the same amount; any other value leaves them on the axis. For a horizontal run
            // with radius 0.05, a bottom of 3.0 becomes 3.05 in case 0.
            switch (GetLevelType(element))
            {
                case 0:
                    //向上偏移实际半径
                    ptHeight += (radius * angleCos);
                    top += (radius * angleCos);
                    break;
                case 2:
                    //向下偏移实际半径
                    ptHeight -= (radius * angleCos);
                    top -= (radius * angleCos);
                    break;
            }

            // The start elevation always comes from the lower end and the end elevation from the
            // higher end, whichever way the element was drawn. Both are relative to the floor, and
            // WriteElev adds RevitWriter.xyz.Z.
            double topDeltaZ = ptHeight - gglFloor.getStructuralElevation();
            screator.setStartPtTopElev(RevitWriter.WriteElev(topDeltaZ));

            topDeltaZ = top - gglFloor.getStructuralElevation();
            screator.setEndPtTopElev(RevitWriter.WriteElev(topDeltaZ));

            screator.setLevelType(GetLevelType(element));
            screator.setType(RevitWriter.WriteString(((int)ltype).ToString()));

            return screator;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcWeakCurrentCablePipeEdo2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            // Empties the shared cache so that indices written to an earlier output file are not
            // returned for pipes that were never written to the new one.
            GfcWeakCurrentCablePipeEdo2ElementMap.Clear();
        }
    }
}
