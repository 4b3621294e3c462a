/*
 * Exports Revit ducts as NGfc2VentilationPipe entities and skips any element that is not a Duct.
 * createEntity reads size, offset, insulation and system parameters. It works out start and end
 * elevations from the endpoints held by GfcLineEntityExporter, the level type and half the duct
 * height. exportElement sends the entity to a static map that writes each distinct pipe once,
 * matched on name, material, height, diameter and level type. ClearEdoMap resets that map.
 */
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
namespace RevitExport.GALMEDEX
{
    class GfcVentilationPipeExporter : GfcLineEntityExporter
    {
        public override string NORMERIXType
        {
            get
            {
                return "Air Duct(ACMV)";
            }
        }

        #region Constructor
        public GfcVentilationPipeExporter(XYZ startArgu, XYZ endArgu)
            : base(startArgu, endArgu)
        {
        }
        #endregion

        #region Create Entity

        /// <summary>
        /// Returns null for anything that is not a Duct. The elevations depend on the start and end
        /// points given to the constructor, not on the element's own location.
        /// </summary>
        protected override NGfc2Entity createEntity(Element element)
        {
            Duct currDuct = null;
            if (element is Duct)
            {
                currDuct = element as Duct;
            }
            else
            {
                return null;
            }

            // Stays true only when the duct has a diameter parameter; it decides the type string
            // written at the end.
            bool bisRectDuct = true;
            NGfc2VentilationPipe ventilationPipe = new NGfc2VentilationPipe();
            ventilationPipe.setName(RevitWriter.WriteString(element.Name));
            ventilationPipe.setDescription(RevitWriter.WriteString(""));
            ventilationPipe.setOwnerID(element.Id.IntegerValue);

            //防腐层材料
            ventilationPipe.setAnticorrosiveType(RevitWriter.WriteString(""));

            double dOffset = 0;
            string strValue = "0.0";
            Autodesk.Revit.DB.Parameter para = currDuct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
            // When the diameter parameter is missing, the height parameter is used and dOffset
            // becomes half of it divided by 1000, e.g. 400 gives 0.2. With a diameter, dOffset
            // stays 0 and the switch below adds nothing.
            if (para == null)
            {
                para = currDuct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                strValue = RevitPublicFun.OutputPara(para);
                dOffset = Convert.ToDouble(strValue) / 2000.0;
                bisRectDuct = false;
            }
            // para now holds either the diameter or the height parameter, so setDiameter gets
            // whichever one was found.
            strValue = RevitPublicFun.OutputPara(para);
            ventilationPipe.setDiameter(Convert.ToDouble(strValue));

            //中心线标高
            para = currDuct.get_Parameter(BuiltInParameter.RBS_MEP_OFFSET_PARAM);
            // The offset is written as the mounting height; dOffset keeps the half height from
            // above.
            if (para == null)
            {
                // With no offset parameter, the mounting height is written as 0.
                ventilationPipe.setEntHeight(0.0);
            }
            else
            {
                strValue = RevitPublicFun.OutputPara(para);
                // Math.Round rounds to a whole number, e.g. 2750.6 becomes 2751.
                ventilationPipe.setEntHeight(Math.Round(Convert.ToDouble(strValue)));
            }


            ///这里计算风管的顶部标高，中心线标高和底部标高
            double sZ = RevitPublicFun.FeetConvert2Meter(start.Z);
            // Both endpoint heights are converted from feet to metres before they are compared.
            double eZ = RevitPublicFun.FeetConvert2Meter(end.Z);

            ///求出最大和最小的标高，因为有可能起始点和终点标高不一致
            ///求的一个结果就是要导出Top Elevation和Bottom Elevation
            double dTopLevel = Math.Min(sZ, eZ);
            // dTopLevel holds the lower of the two endpoint heights and dBottomLevel the higher.
            // The lower one is written as the start elevation and the higher one as the end
            // elevation.
            double dBottomLevel = Math.Max(sZ, eZ);
            // This factor scales the half-height correction for sloped ducts.
            double dSlope = RevitPublicFun.GetLineAngleCos(start, end);

            //中心线0,顶部1,底部2 
            double dElevation = dTopLevel;
            // The floor is looked up from the lower endpoint height before the level-type
            // correction, and both written elevations are measured from it.
            NGfc2Floor downThisFoor = NGFCFloorManager.FindFloorObject(dElevation);

            // Level type 0 raises both heights by dOffset times the slope factor, 2 lowers them,
            // and any other value leaves them unchanged. For example, dOffset 0.2 and factor 1
            // move a 3.0 m height to 3.2 m for type 0, or to 2.8 m for type 2.
            int iLevelType = GetLevelType(element);
            switch (iLevelType)
            {
                case 0: //CenterLineOffset
                    {
                        dElevation = dElevation + dOffset * dSlope; //当前高度加上直径除以2*sin（坡度）得到实际高度
                        dBottomLevel = dBottomLevel + dOffset * dSlope;
                    }
                    break;
                case 2: //BottomOffset
                    {
                        dElevation = dElevation - dOffset * dSlope;
                        dBottomLevel = dBottomLevel - dOffset * dSlope;
                    }
                    break;
                default:
                    {
                        break;
                    }
            }

            //风管的起始点的顶部高度
            double dStartZ = dElevation - downThisFoor.getStructuralElevation();
            // For example, 3.2 m with a floor at 3.0 m is written as 0.2 m.
            ventilationPipe.setStartPtTopElev(RevitWriter.WriteElev(dStartZ));

            //风管的终点高度
            dStartZ = dBottomLevel - downThisFoor.getStructuralElevation();
            // dStartZ is reused here for the end elevation, which is measured from the same floor
            // as the start.
            ventilationPipe.setEndPtTopElev(RevitWriter.WriteElev(dStartZ));

            ventilationPipe.setLevelType(iLevelType);
            ventilationPipe.setMaterial(RevitWriter.WriteString(""));

            string strPara = RevitPublicFun.GetParameterValueByName(element, "Insulation Type");
            ventilationPipe.setProtectMaterial(RevitWriter.WriteString(strPara));
            ventilationPipe.setProtectLayerMaterial(RevitWriter.WriteString(strPara));

            para = currDuct.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS);
            strValue = RevitPublicFun.OutputPara(para);
            double _val = 0;
            // A value that does not parse leaves the thickness at 0 instead of throwing.
            _ = double.TryParse(strValue, out _val);
            ventilationPipe.setProtectThickness(_val);

            para = currDuct.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_CLASSIFICATION_PARAM);
            string strSysNum = RevitPublicFun.OutputPara(para);
            ventilationPipe.setSystemNumber(RevitWriter.WriteString(strSysNum));

            para = currDuct.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);
            string strSysType = RevitPublicFun.OutputPara(para);
            ventilationPipe.setSystemType(RevitWriter.WriteString(strSysType));

            // Ducts with a diameter parameter are written as type "0", and those that fell back to
            // height as "1".
            if (bisRectDuct)
            {
                ventilationPipe.setType(RevitWriter.WriteString("0"));
            }
            else
            {
                ventilationPipe.setType(RevitWriter.WriteString("1"));
            }

            return ventilationPipe;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcVentilationPipeEdo2ElementMap.FindEdoElement(entity);

        }
        #endregion

        public override void ClearEdoMap()
        {
            GfcVentilationPipeEdo2ElementMap.Clear();
        }

    }

    #region GfcVentilationPipeEdo2ElementMap
    class GfcVentilationPipeComparer : IEqualityComparer<NGfc2VentilationPipe>
    {

        public bool Equals(NGfc2VentilationPipe left, NGfc2VentilationPipe right)
        {
            // Pipes match when the returned name, material, mounting height, diameter and level
            // type are equal; elevations and system fields are not compared.
            if (left.getName() == right.getName() && left.getMaterial() == right.getMaterial()
                && left.getEntHeight() == right.getEntHeight() && left.getDiameter() == right.getDiameter()
                && left.getLevelType() == right.getLevelType())
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(NGfc2VentilationPipe obj)
        {
            return -1;
        }
    }

    class GfcVentilationPipeEdo2ElementMap
    {
        /// <summary>
        /// Returns -1 for other entity types. Otherwise it reuses the index of an equal pipe
        /// already written, or writes this one and stores its index.
        /// </summary>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2VentilationPipe))
            {
                return -1;
            }

            NGfc2VentilationPipe obj = entity as NGfc2VentilationPipe;

            if (dicVenPipe2Index.ContainsKey(obj))
            {
                return dicVenPipe2Index[obj];
            }
            else
            {
                int iEntIndex = RevitWriter.WriteEntity(obj);
                dicVenPipe2Index.Add(obj, iEntIndex);

                return iEntIndex;
            }

        }
        static GfcVentilationPipeComparer comparer = new GfcVentilationPipeComparer();
        /// <summary>
        /// The constant hash from the comparer puts every pipe in one bucket, so lookups compare
        /// against stored pipes with Equals.
        /// </summary>
        static Dictionary<NGfc2VentilationPipe, int> dicVenPipe2Index = new Dictionary<NGfc2VentilationPipe, int>(comparer);

        public static void Clear()
        {
            dicVenPipe2Index.Clear();
        }
    }
    #endregion
}
