/*
 * Exports Revit pipes as NGfc2VentilationWaterPipe entities and skips anything that is not a Pipe.
 * createEntity copies the classification, material, insulation, diameter and system parameters.
 * Start and end elevations come from the endpoints held by GfcLineEntityExporter, corrected by
 * half the flow diameter and the slope factor for the level type. exportElement deduplicates
 * through a static map matched on name, material, level type and diameter. ClearEdoMap resets that
 * map.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.GALMEDEX
{
    class GfcVentilationWaterPipeExporter : GfcLineEntityExporter
    {
        public override string NORMERIXType
        {
            get
            {
                return "Pipe(ACMV)";
            }
        }


        #region Constructor
        public GfcVentilationWaterPipeExporter() : base() { }
        public GfcVentilationWaterPipeExporter(XYZ ptStart, XYZ ptEnd) : base(ptStart, ptEnd) { }
        #endregion

        #region Create Entity

        /// <summary>
        /// Returns null when the element is not a Pipe; otherwise it builds the entity without
        /// writing it.
        /// </summary>
        protected override NGfc2Entity createEntity(Element element)
        {
            if (!(element is Pipe))
            {
                return null;
            }
            Pipe currentPipe = element as Pipe;

            NGfc2VentilationWaterPipe ventilationWaterPipe = new NGfc2VentilationWaterPipe();

            ventilationWaterPipe.setName(RevitWriter.WriteString(currentPipe.Name));
            ventilationWaterPipe.setDescription(RevitWriter.WriteString(""));
            ventilationWaterPipe.setOwnerID(element.Id.IntegerValue);

            //连接类别
            string strConnectStyle = RevitPublicFun.OutputPara(currentPipe.get_Parameter(BuiltInParameter.RBS_PIPE_CLASSIFICATION_PARAM));
            ventilationWaterPipe.setLinkType(RevitWriter.WriteString(strConnectStyle));

            //管道材质
            string strMaterial = RevitPublicFun.OutputPara(currentPipe.get_Parameter(BuiltInParameter.RBS_PIPE_MATERIAL_PARAM));
            ventilationWaterPipe.setMaterial(RevitWriter.WriteString(strMaterial));

            //保护层材料和保护层
            string strInsulationType = RevitPublicFun.GetParameterValueByName(element, "Insulation Type");
            ventilationWaterPipe.setProtectLayerMaterial(RevitWriter.WriteString(strInsulationType));
            ventilationWaterPipe.setProtectMaterial(RevitWriter.WriteString(strInsulationType));

            double iThickness = Convert.ToDouble(RevitPublicFun.OutputPara(currentPipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS)));
            ventilationWaterPipe.setProtectThickness(Math.Round(iThickness, 0));

            //公称直径
            string strWaterPipeDiameter = RevitPublicFun.OutputPara(currentPipe.get_Parameter(BuiltInParameter.RBS_PIPE_FLOW_DIAMETER_PARAM));
            ventilationWaterPipe.setWaterPipeDiameter(RevitWriter.WriteString(strWaterPipeDiameter));
            // When the inherited dn is not -1, its text replaces the flow-diameter value for both
            // the water-pipe and refrigerant diameters.
            if (dn != -1)
            {
                ventilationWaterPipe.setWaterPipeDiameter(RevitWriter.WriteString(dn.ToString()));
            }
            //冷剂管中的直径
            ventilationWaterPipe.setRefrigerantDiameter(RevitWriter.WriteString(strWaterPipeDiameter));
            if (dn != -1)
            {
                ventilationWaterPipe.setRefrigerantDiameter(RevitWriter.WriteString(dn.ToString()));
            }

            ///这里计算管道的顶部标高，中心线标高和底部标高
            double sZ = RevitPublicFun.FeetConvert2Meter(start.Z);
            double eZ = RevitPublicFun.FeetConvert2Meter(end.Z);

            ///求出最大和最小的标高，因为有可能起始点和终点标高不一致
            ///求的一个结果就是要导出Top Elevation和Bottom Elevation
            double dTopLevel = Math.Min(sZ, eZ);
            // dTopLevel is the lower endpoint height in metres and dBottomLevel the higher one;
            // they become the start and end elevations.
            double dBottomLevel = Math.Max(sZ, eZ);

            ///根据直径和管道坡度计算
            double dWidth = Convert.ToDouble(strWaterPipeDiameter) / 2.0 * 0.001; //把毫米转为米
            // dWidth above comes from the parameter text, not from dn, e.g. "100" gives 0.05 m.
            double dSlope = RevitPublicFun.GetLineAngleCos(start, end);

            //中心线0,顶部1,底部2 
            double dElevation = dTopLevel;
            int iLevelType = GetLevelType(element);
            // Type 0 adds dWidth times the slope factor to both heights, type 2 subtracts it, and
            // other types keep them. For example, 0.05 m and factor 1 turn 3.00 m into 3.05 m for
            // type 0.
            switch (iLevelType)
            {
                case 0: //CenterLineOffset
                    {
                        dElevation = dElevation + dWidth * dSlope;
                        dBottomLevel = dBottomLevel + dWidth * dSlope;
                    }
                    break;
                case 2: //BottomOffset
                    {
                        dElevation = dElevation - dWidth * dSlope;
                        dBottomLevel = dBottomLevel - dWidth * dSlope;
                    }
                    break;
                default:
                    {
                        break;
                    }
            }
            // Unlike the duct exporter, the floor is found after the level-type correction, from
            // the corrected start height.
            NGfc2Floor downThisFloor = NGFCFloorManager.FindFloorObject(dElevation);

            //起始点的顶部高度
            double dStartZ = dElevation - downThisFloor.getStructuralElevation();
            // Both elevations are measured from the floor found from the start height, e.g. 3.05 m
            // above a 3.00 m floor is written as 0.05 m.
            ventilationWaterPipe.setStartPtTopElev(RevitWriter.WriteElev(dStartZ));

            //终点高度
            dStartZ = dBottomLevel - downThisFloor.getStructuralElevation();
            ventilationWaterPipe.setEndPtTopElev(RevitWriter.WriteElev(dStartZ));

            //系统缩写名称
            string strSysNum = "";
            // Pipes without an MEP system get an empty system number.
            if(currentPipe.MEPSystem != null)
            {
                strSysNum = currentPipe.MEPSystem.Name;
            }
            ventilationWaterPipe.setSystemNumber(RevitWriter.WriteString(strSysNum));

            string strSysType = RevitPublicFun.OutputPara(currentPipe.get_Parameter(BuiltInParameter.RBS_SYSTEM_NAME_PARAM));
            ventilationWaterPipe.setSystemType(RevitWriter.WriteString(strSysType));

            ventilationWaterPipe.setLevelType(iLevelType);
            // The type string is the same "0" for every pipe exported here.
            ventilationWaterPipe.setType(RevitWriter.WriteString("0"));

            return ventilationWaterPipe;

        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcVentilationWaterPipeEdo2ElementMap.FindEdoElement(entity);

        }

        #endregion

        public override void ClearEdoMap()
        {
            GfcVentilationWaterPipeEdo2ElementMap.Clear();
        }

    }

    #region GfcVentilationWaterPipeEdo2ElementMap
    class GfcVentilationWaterPipeComparer : IEqualityComparer<NGfc2VentilationWaterPipe>
    {

        /// <summary>
        /// Pipes match on the returned name, material, level type and water-pipe diameter;
        /// elevations and system data do not affect the match.
        /// </summary>
        public bool Equals(NGfc2VentilationWaterPipe left, NGfc2VentilationWaterPipe right)
        {
            if (left.getName() == right.getName() && left.getMaterial() == right.getMaterial()
                && left.getLevelType() == right.getLevelType() && left.getWaterPipeDiameter() == right.getWaterPipeDiameter())
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(NGfc2VentilationWaterPipe obj)
        {
            return -1;
        }
    }

    class GfcVentilationWaterPipeEdo2ElementMap
    {
        /// <summary>
        /// Returns -1 for other entity types; equal pipes share the index written for the first
        /// one, and a new pipe is written and stored.
        /// </summary>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2VentilationWaterPipe))
            {
                return -1;
            }

            NGfc2VentilationWaterPipe obj = entity as NGfc2VentilationWaterPipe;

            if (dicVentilationWaterPipe2Index.ContainsKey(obj))
            {
                return dicVentilationWaterPipe2Index[obj];
            }
            else
            {
                int iEntIndex = RevitWriter.WriteEntity(obj);
                dicVentilationWaterPipe2Index.Add(obj, iEntIndex);

                return iEntIndex;
            }

        }
        static GfcVentilationWaterPipeComparer gfcVentilationWaterPipeComparer = new GfcVentilationWaterPipeComparer();
        /// <summary>
        /// Static dictionary that lasts across exports until Clear runs; the comparer's constant
        /// hash leaves matching to Equals.
        /// </summary>
        static Dictionary<NGfc2VentilationWaterPipe, int> dicVentilationWaterPipe2Index
            = new Dictionary<NGfc2VentilationWaterPipe, int>(gfcVentilationWaterPipeComparer);

        public static void Clear()
        {
            dicVentilationWaterPipe2Index.Clear();
        }
    }
    #endregion
}
