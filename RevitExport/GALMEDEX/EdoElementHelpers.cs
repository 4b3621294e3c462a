/*
 * Turns Revit conduit elements and distribution-box family instances into NGfc2 entities and
 * writes each distinct entity only once. Each exporter's createEntity fills an entity from
 * positions within the element name, from parameters and from floor-relative elevations. Its
 * exportElement then hands the entity to the matching static map. The map looks for an entity that
 * its comparer calls equal: if one exists, it returns that entity's stored index; otherwise it
 * calls RevitWriter.WriteEntity and remembers the new index. The maps are static and outlive
 * exporter instances, so their entries persist until ClearEdoMap empties them.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.GALMEDEX
{
    class GfcCablePipeComparer : IEqualityComparer<NGfc2CablePipe>
    {
        #region IEqualityComparer<NGfc2CablePipe> Members
        /// <summary>
        /// Type is checked first. After that, name, pipe material, diameter, bridge material,
        /// entity height and raceway material must all match. Circuit number, system type, lay
        /// type, owner ID and the two top elevations are not compared, so conduits that differ only
        /// in those share one written entity.
        /// </summary>
        public bool Equals(NGfc2CablePipe left, NGfc2CablePipe right)
        {
            if (left.getType() != right.getType())
            {
                return false;
            }

            bool bEqual = false;
            if (left.getName() == right.getName() && left.getPipeMaterial() == right.getPipeMaterial()
                && left.getDiameter() == right.getDiameter() && left.getBridgeMaterial() == right.getBridgeMaterial()
                && left.getEntHeight() == right.getEntHeight() && left.getMetalRacewayMaterial() == right.getMetalRacewayMaterial())
            {
                bEqual = true;
            }
            return bEqual;
        }

        /// <summary>
        /// A constant hash stays consistent with Equals for any pair of objects. It also puts every
        /// key in one bucket, so the dictionary decides matches through Equals alone.
        /// </summary>
        public int GetHashCode(NGfc2CablePipe obj)
        {
            
            return -1;
        }
        #endregion
    }

    class GfcCablePipeEdo2ElementMap
    {
        private static GfcCablePipeComparer comparer = new GfcCablePipeComparer();

        /// <summary>
        /// Maps each distinct cable pipe, as GfcCablePipeComparer judges it, to the index
        /// RevitWriter.WriteEntity returned for it. Being static, it is shared by every exporter
        /// instance.
        /// </summary>
        private static Dictionary<NGfc2CablePipe, int> dicVenPipe2Index = new Dictionary<NGfc2CablePipe, int>(comparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Entities of any other type, and null, get -1 and are never written here.
            if (!(entity is NGfc2CablePipe))
                return -1;

            NGfc2CablePipe gfcele = entity as NGfc2CablePipe;

            if (dicVenPipe2Index.ContainsKey(gfcele))
                return dicVenPipe2Index[gfcele];

            // Only the first entity of each equal group is written; later equal ones reuse its
            // index.
            int index =RevitWriter.WriteEntity(gfcele);

            dicVenPipe2Index.Add(gfcele, index);

            return index;
        }
        public static void Clear()
        {
            dicVenPipe2Index.Clear();
        }
    }


    /// <summary>
    /// 电气线路管
    /// </summary>
    class GfcCablePipeExporter : GfcLineEntityExporter
    {
        #region 构造函数
        public GfcCablePipeExporter()
        {

        }

        public GfcCablePipeExporter(XYZ startArgu, XYZ endArgu)
            : base(startArgu, endArgu)
        {

        }
        #endregion

        #region 属性
        public override string NORMERIXType
        {
            get { return "Cable Conduit(Elec)"; }
        }
        #endregion

        protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
        {
            ElectricLineType enType = RevitPublicFun.GetElectricLineType(GfcExporter.CurData, element);
            NGfc2CablePipe entity = new NGfc2CablePipe();
            // Bridge, raceway and pipe material all receive the same FindString(element.Name, 1)
            // result. System type, lay type and wire standard come from other positions of the
            // name.
            entity.setName(RevitWriter.WriteString(element.Name));
            entity.setOwnerID(element.Id.IntegerValue);
            entity.setBridgeMaterial(RevitWriter.WriteString(FindString(element.Name, 1)));
            entity.setCircuitNumber(RevitWriter.WriteString(""));
            entity.setSystemType(RevitWriter.WriteString(FindString(element.Name, 0)));
            entity.setDescription(RevitWriter.WriteString(""));
            entity.setElectricalWireStander(RevitWriter.WriteString(FindStringLast(element.Name, 4)));
            entity.setLayType(RevitWriter.WriteString(FindString(element.Name, 3)));
            entity.setMetalRacewayMaterial(RevitWriter.WriteString(FindString(element.Name, 1)));
            entity.setPipeMaterial(RevitWriter.WriteString(FindString(element.Name, 1)));
            double dblOuterRadius = 0;
            string strDiameter = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM);
            if (strDiameter.Equals(""))
            {
                strDiameter = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_CONDUIT_OUTER_DIAM_PARAM);
            }
            else
            {
                // Halving and dividing by 1000 puts the radius on the metre scale used for the
                // elevations: a diameter of "25" gives 0.0125.
                dblOuterRadius = Convert.ToDouble(strDiameter) / 2000;
            }
            entity.setDiameter(Convert.ToDouble(strDiameter));

            string strHeight = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_CONDUIT_INNER_DIAM_PARAM);
            // An empty inner diameter becomes 0, which also makes the fallback radius 0. That
            // fallback is used as well when the diameter parameter reads "0".
            if (strHeight.Equals(""))
                strHeight = "0.0";
            entity.setEntHeight(Convert.ToDouble(strHeight));

            if (RevitPublicFun.IsAlmostEqual(dblOuterRadius, 0))
            {
                dblOuterRadius = Convert.ToDouble(strHeight) / 2000;
            }

            // start and end, the line endpoints held through GfcLineEntityExporter, are converted
            // from feet to metres.
            double zStart = RevitPublicFun.FeetConvert2Meter(start.Z);
            double zEnd = RevitPublicFun.FeetConvert2Meter(end.Z);
            // The lower end becomes the start top elevation and the higher end the end top
            // elevation, whichever of start and end each came from.
            double dblLow = System.Math.Min(zStart, zEnd);
            double dblHigh = System.Math.Max(zStart, zEnd);
            double angle = RevitPublicFun.GetLineAngleCos(start, end);
            double zTop = dblLow;
            // The floor is chosen from the lower end's height before any level-type shift is
            // applied.
            NGfc2Floor floor = NGFCFloorManager.FindFloorObject(zTop, false);
            int levelType = GetLevelType(element);
            // Level type 0 raises both ends by dblOuterRadius * angle, type 2 lowers them, and
            // type 1 or any other value leaves them as they are. For example, with a low end of
            // 3.0, a radius of 0.0125 and an angle of 1, type 0 gives 3.0125 and type 2 gives
            // 2.9875. On a floor with a structural elevation of 3.0, the written start elevations
            // are then 0.0125 and -0.0125.
            switch (levelType)
            {
                case 0:
                    zTop = zTop + dblOuterRadius*angle;
                    dblHigh = dblHigh + dblOuterRadius * angle;
                    break;
                case 1:
                    break;
                case 2:
                    zTop = zTop - dblOuterRadius * angle;
                    dblHigh = dblHigh - dblOuterRadius * angle;
                    break;
            }

            double dfElev = zTop - floor.getStructuralElevation();
            entity.setStartPtTopElev(RevitWriter.WriteElev(dfElev));
            dfElev = dblHigh - floor.getStructuralElevation();
            entity.setEndPtTopElev(RevitWriter.WriteElev(dfElev));
            entity.setLevelType(levelType);
            // The line type is stored as its enum's integer value in text form.
            entity.setType(RevitWriter.WriteString(((int)enType).ToString()));
            return entity;
        }


        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcCablePipeEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcCablePipeEdo2ElementMap.Clear();
        }
    }


    /// <summary>
    /// GfcDistribution  comparer
    /// </summary>
    class GfcDistributionComparer : IEqualityComparer<NGfc2Distribution>
    {
        #region IEqualityComparer<NGfc2Distribution> Members
        public bool Equals(NGfc2Distribution left, NGfc2Distribution right)
        {

            // Owner ID, description, lay type, system type and device elevation are not compared.
            // Boxes with the same name, class and size at different heights therefore share one
            // written entity.
            if (left.getName() == right.getName() && left.getClass() == right.getClass()
                && left.getCalcWidth() == right.getCalcWidth() && left.getThickness() == right.getThickness()
                && left.getSelfHeight() == right.getSelfHeight())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// As with the cable pipe comparer, the constant hash sends every lookup through Equals.
        /// </summary>
        public int GetHashCode(NGfc2Distribution obj)
        {
            return -1;
        }
        #endregion
    }


    class GfcDistributionEdo2ElementMap
    {
        private static GfcDistributionComparer GfcDistributionComparer = new GfcDistributionComparer();

        /// <summary>
        /// Static cache from each distinct distribution box to its written index, kept until Clear
        /// is called.
        /// </summary>
        private static Dictionary<NGfc2Distribution, int> dicDistribution2Index = new Dictionary<NGfc2Distribution, int>(GfcDistributionComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Any other entity type gets -1 and is not written.
            if (!(entity is NGfc2Distribution))
                return -1;

            NGfc2Distribution gfcele = entity as NGfc2Distribution;

            if (dicDistribution2Index.ContainsKey(gfcele))
                return dicDistribution2Index[gfcele];

            int index = RevitWriter.WriteEntity(gfcele);

            dicDistribution2Index.Add(gfcele, index);

            return index;
        }
        public static void Clear()
        {
            dicDistribution2Index.Clear();
        }
    }

    /// <summary>
    /// 电气配电箱
    /// </summary>
    class GfcDistributionExporter : GfcPointEntityExporter
    {
        #region 构造函数
        public GfcDistributionExporter()
        {

        }
        #endregion

        #region 属性
        public override string NORMERIXType
        {
            get { return "Distribution Box(Elec)"; }
        }
        #endregion

        #region 重载函数
        protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
        {
            // Only family instances become distribution boxes. Any other element yields null, and
            // FindEdoElement maps a null entity to -1 because the type test fails.
            if(!(element is Autodesk.Revit.DB.FamilyInstance))
            {
                return null;
            }

            NGfc2Distribution entity = new NGfc2Distribution();
            entity.setOwnerID(element.Id.IntegerValue);
            entity.setDescription(RevitWriter.WriteString(""));
            entity.setName(RevitWriter.WriteString(element.Name));

            // A non-empty sub-type from the exporter data is used as the class; otherwise the
            // element name takes its place.
            string strClass = GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(strClass))
                entity.setClass(RevitWriter.WriteString(strClass));
            else
                entity.setClass(RevitWriter.WriteString(element.Name));
           
            double iWidth = 0;
            // A missing or non-numeric value leaves the size at 0, which also takes part in
            // duplicate matching. A value such as "600.5" is rounded to the nearest integer.
            double.TryParse(RevitPublicFun.GetParameterValueByName(element, "Width"), out iWidth);
            entity.setCalcWidth((int)Math.Round(iWidth));
            double iHeight = 0;
            double.TryParse(RevitPublicFun.GetParameterValueByName(element, "Height"), out iHeight);
            entity.setSelfHeight((int)Math.Round(iHeight));
            // Depth follows the same parse-and-round rule as width and height.
            string strDepth = RevitPublicFun.GetParameterValueByName(element, "Depth");
            double iDepth = 0;
            double.TryParse(strDepth, out iDepth);
            entity.setThickness((int)Math.Round(iDepth));

            entity.setLayType(RevitWriter.WriteString(FindString(element.Name, 2)));

            string strSystemType = RevitPublicFun.GetParameterValueByName(element, "Load Classification");
            // An empty Load Classification falls back to FindString(element.Name, 0).
            if (strSystemType.Equals(""))
                strSystemType = FindString(element.Name, 0);
            entity.setSystemType(RevitWriter.WriteString(strSystemType));

            //添加标高,管线盒
            NGfc2Floor floor = NGFCFloorManager.FindFloorObject(element, false);
            // The location point's Z is converted from feet to metres, then the floor's structural
            // elevation is subtracted. For example, Z = 10 ft is about 3.048 m, which on a floor
            // at 3.0 gives about 0.048.
            double val = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z) - floor.getStructuralElevation();
            entity.setDevElev(RevitWriter.WriteElev(val));

           

            return entity;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcDistributionEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcDistributionEdo2ElementMap.Clear();
        }
        #endregion
    }


    /// <summary>
    /// GfcElectricityPipe比较类
    /// </summary>
    class GfcElectricityPipeComparer : IEqualityComparer<NGfc2ElectricityPipe>
    {
        #region IEqualityComparer<NGfc2ElectricityPipe> Members
        /// <summary>
        /// Compares the same fields as GfcCablePipeComparer: type, name, the three materials,
        /// diameter and entity height. Class, lay type, owner and elevations are ignored.
        /// </summary>
        public bool Equals(NGfc2ElectricityPipe left, NGfc2ElectricityPipe right)
        {
            if (left.getType() != right.getType())
            {
                return false;
            }

            bool bEqual = false;
            if (left.getName() == right.getName() && left.getPipeMaterial() == right.getPipeMaterial()
                && left.getDiameter() == right.getDiameter() && left.getBridgeMaterial() == right.getBridgeMaterial()
                && left.getEntHeight() == right.getEntHeight() && left.getMetalRacewayMaterial() == right.getMetalRacewayMaterial())
            {
                bEqual = true;
            }
            return bEqual;
        }

        public int GetHashCode(NGfc2ElectricityPipe obj)
        {
         
            return -1;
        }
        #endregion
    }


    /// <summary>
    /// 强电管对应Element的记录
    /// </summary>
    class GfcElectricityPipeEdo2ElementMap
    {
        private static GfcElectricityPipeComparer comparer = new GfcElectricityPipeComparer();

        /// <summary>
        /// Static cache from each distinct wire conduit to its written index, shared by all
        /// instances of GfcElectricityPipeExporter.
        /// </summary>
        private static Dictionary<NGfc2ElectricityPipe, int> dicVenPipe2Index = new Dictionary<NGfc2ElectricityPipe, int>(comparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2ElectricityPipe))
                return -1;

            NGfc2ElectricityPipe gfcele = entity as NGfc2ElectricityPipe;

            if (dicVenPipe2Index.ContainsKey(gfcele))
                return dicVenPipe2Index[gfcele];

            int index = RevitWriter.WriteEntity(gfcele);

            dicVenPipe2Index.Add(gfcele, index);

            return index;
        }
        public static void Clear()
        {
            dicVenPipe2Index.Clear();
        }
    }

    /// <summary>
    /// 电气线路管
    /// </summary>
    class GfcElectricityPipeExporter : GfcLineEntityExporter
    {
        #region 构造函数
        public GfcElectricityPipeExporter()
        {

        }

        public GfcElectricityPipeExporter(XYZ startArgu, XYZ endArgu)
            : base(startArgu, endArgu)
        {


        }
        #endregion

        #region 属性
        public override string NORMERIXType
        {
            get { return "Wire Conduit(Elec)"; }
        }
        #endregion

        /// <summary>
        /// Built the same way as the cable pipe. The difference is that FindString(element.Name, 0)
        /// fills the class instead of the system type.
        /// </summary>
        protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
        {
            ElectricLineType enType = RevitPublicFun.GetElectricLineType(GfcExporter.CurData, element);
            NGfc2ElectricityPipe entity = new NGfc2ElectricityPipe();
            entity.setName(RevitWriter.WriteString(element.Name));
            entity.setOwnerID(element.Id.IntegerValue);
            entity.setBridgeMaterial(RevitWriter.WriteString(FindString(element.Name, 1)));
            entity.setCircuitNumber(RevitWriter.WriteString(""));
            entity.setClass(RevitWriter.WriteString(FindString(element.Name, 0)));
            entity.setDescription(RevitWriter.WriteString(""));
            entity.setElectricalWireStander(RevitWriter.WriteString(FindStringLast(element.Name, 4)));
            entity.setLayType(RevitWriter.WriteString(FindString(element.Name, 3)));
            entity.setMetalRacewayMaterial(RevitWriter.WriteString(FindString(element.Name, 1)));
            entity.setPipeMaterial(RevitWriter.WriteString(FindString(element.Name, 1)));
            double dblOuterRadius = 0;
            // Uses the same diameter and radius fallback as the cable pipe: a diameter of "20"
            // gives a radius of 0.01, and an empty diameter leaves the radius to come from the
            // inner diameter.
            string strDiameter = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM);
            if (strDiameter.Equals(""))
            {
                strDiameter = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_CONDUIT_OUTER_DIAM_PARAM);
            }
            else
            {
                dblOuterRadius = Convert.ToDouble(strDiameter) / 2000;
            }
            entity.setDiameter(Convert.ToDouble(strDiameter));

            string strHeight = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_CONDUIT_INNER_DIAM_PARAM);
            if (strHeight.Equals(""))
                strHeight = "0.0";
            entity.setEntHeight(Convert.ToDouble(strHeight));

            if (RevitPublicFun.IsAlmostEqual(dblOuterRadius, 0))
            {
                dblOuterRadius = Convert.ToDouble(strHeight) / 2000;
            }

            double zStart = RevitPublicFun.FeetConvert2Meter(start.Z);
            double zEnd = RevitPublicFun.FeetConvert2Meter(end.Z);
            double dblLow = System.Math.Min(zStart, zEnd);
            double dblHigh = System.Math.Max(zStart, zEnd);
            double angle = RevitPublicFun.GetLineAngleCos(start, end);
            double zTop = dblLow;
            NGfc2Floor floor = NGFCFloorManager.FindFloorObject(zTop, false);
            int levelType = GetLevelType(element);
            // Level type 0 raises both top elevations by dblOuterRadius * angle, type 2 lowers
            // them, and type 1 or any other value keeps the heights unchanged.
            switch (levelType)
            {
                case 0:
                    zTop = zTop + dblOuterRadius * angle;
                    dblHigh = dblHigh + dblOuterRadius * angle;
                    break;
                case 1:
                    break;
                case 2:
                    zTop = zTop - dblOuterRadius * angle;
                    dblHigh = dblHigh - dblOuterRadius * angle;
                    break;
            }

            // Both elevations are measured from the structural elevation of the floor found from
            // the unshifted lower end.
            double dfElev = zTop - floor.getStructuralElevation();
            entity.setStartPtTopElev(RevitWriter.WriteElev(dfElev));
            dfElev = dblHigh - floor.getStructuralElevation();
            entity.setEndPtTopElev(RevitWriter.WriteElev(dfElev));
            entity.setLevelType(levelType);
            entity.setType(RevitWriter.WriteString(((int)enType).ToString()));
            return entity;
        }


        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcElectricityPipeEdo2ElementMap.FindEdoElement(entity);
        }
        /// <summary>
        /// Empties the static map. Until that happens, equal pipes from any exporter instance keep
        /// reusing earlier indices.
        /// </summary>
        public override void ClearEdoMap()
        {
            GfcElectricityPipeEdo2ElementMap.Clear();
        }
    }
}
