/*
 * Exports Revit pipes as NGfc2WaterPipe entities, with start and end elevations relative to the
 * floor below the lower end. createEntity reads type, material, insulation, system, diameter and
 * level type from the pipe. It uses the start and end points inherited from GfcLineEntityExporter,
 * so these must be attached first. exportElement passes the entity to a static map keyed by name,
 * material, level type and diameter. The map returns the index of an earlier equal pipe or writes
 * this one, and it persists until ClearEdoMap.
 */
namespace RevitExport.GALMEDEX
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Plumbing;
    using braletor.objectbufnet;

    internal class GfcPipeComparer : IEqualityComparer<NGfc2WaterPipe>
    {
        //需要重写的方法分别是Equals，GetHashCode
        public bool Equals(NGfc2WaterPipe left, NGfc2WaterPipe right)
        {
            //当返回true的时候视为一个相同对象
            if (left.getName() == right.getName()
                &&
                left.getMaterial() == right.getMaterial()
                &&
                left.getLevelType() == right.getLevelType()
                &&
                left.getWaterPipeDiameter() == right.getWaterPipeDiameter()
            )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Constant hash: all pipes share one bucket, so Equals alone decides matches.
        /// </summary>
        public int GetHashCode(NGfc2WaterPipe obj)
        {
            return -1;
        }
    }

    internal class GfcPipeEdo2ElementMap
    {
        private readonly static GfcPipeComparer gfcPipeComparer = new GfcPipeComparer();
        /// <summary>
        /// Static, so every exporter instance shares one map.
        /// </summary>
        private static Dictionary<NGfc2WaterPipe, int> dicPipe2Index = new Dictionary<NGfc2WaterPipe, int>(gfcPipeComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2WaterPipe))
                return -1;

            NGfc2WaterPipe dEntity = entity as NGfc2WaterPipe;
            // Equal pipes reuse the first pipe's index, so a later pipe's owner ID, elevations and
            // system values are not written.
            if (dicPipe2Index.ContainsKey(dEntity))
                return dicPipe2Index[dEntity];

            int index = RevitWriter.WriteEntity(dEntity);
            dicPipe2Index.Add(dEntity, index);
            return index;
        }

        public static void Clear()
        {
            dicPipe2Index.Clear();
        }
    }

    /// <summary>
    /// pipe exporter
    /// </summary>
    public class GfcPipeExporter : GfcLineEntityExporter
    {
        public override string NORMERIXType
        {
            get
            {
                return "Pipe(PS)";
            }
        }

        public GfcPipeExporter()
        {
        }

        public GfcPipeExporter(XYZ ptStart, XYZ ptEnd)
            : base(ptStart, ptEnd)
        {
        }

        protected override NGfc2Entity createEntity(Element element)
        {
            // Elements that are not Pipe give null.
            if (!(element is Pipe))
                return null;

            Pipe pipeElement = element as Pipe;
            double bottomZ = RevitPublicFun.FeetConvert2Meter(this.start.Z);
            double topZ = RevitPublicFun.FeetConvert2Meter(this.end.Z);
            double minZ = Math.Min(bottomZ, topZ);
            double maxZ = Math.Max(bottomZ, topZ);
            NGfc2WaterPipe pipe = new NGfc2WaterPipe();
            pipe.setOwnerID(element.Id.IntegerValue);
            pipe.setName(RevitWriter.WriteString(pipeElement.Name));
            pipe.setDescription(RevitWriter.WriteString(""));
            //管道类型          
            string pType = RevitPublicFun.OutputPara(pipeElement.get_Parameter(BuiltInParameter.RBS_PIPE_TYPE_PARAM));
            pipe.setLinkType(RevitWriter.WriteString(pType));
            //管道材质        
            string pMaterial = RevitPublicFun.OutputPara(pipeElement.get_Parameter(BuiltInParameter.RBS_PIPE_MATERIAL_PARAM));
            pipe.setMaterial(RevitWriter.WriteString(pMaterial));

            string protectMaterial = RevitPublicFun.GetParameterValueByName(element, "Insulation Type");
            pipe.setProtectMaterial(RevitWriter.WriteString(protectMaterial));
            pipe.setProtectLayerMaterial(RevitWriter.WriteString(protectMaterial));
            double protectaThinckness = Convert.ToDouble(RevitPublicFun.OutputPara(pipeElement.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS)));
            pipe.setProtectThickness(Math.Round(protectaThinckness, 0));

            //系统编号
            string pNumber = "";
            // System number is the name of the connected MEP system, or empty when MEPSystem is
            // null.
            if (pipeElement.MEPSystem != null)
            {
                pNumber = pipeElement.MEPSystem.Name;
            }
            pipe.setSystemNumber(RevitWriter.WriteString(pNumber));
            //系统Type
            string pSystemType = RevitPublicFun.OutputPara(pipeElement.get_Parameter(BuiltInParameter.RBS_SYSTEM_TYPE_PARAM));
            pipe.setSystemType(RevitWriter.WriteString(pSystemType));
            //管道直径
            string pDiameter = RevitPublicFun.OutputPara(pipeElement.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM));
            pipe.setWaterPipeDiameter(RevitWriter.WriteString(pDiameter));
            // A DN set through SetDN replaces the diameter that is written, and so the value the
            // comparer matches on. The radius below still comes from the parameter text.
            if (this.dn != -1)
            {
                pipe.setWaterPipeDiameter(RevitWriter.WriteString(this.dn.ToString()));
            }
            //Revit取直径使用半径
            double pDiameter1 = Convert.ToDouble(pDiameter) / 1000 / 2;
            // pDiameter1 is the diameter text divided by 1000 and then by 2, so "100" gives 0.05;
            // the text must be plain numeric. The floor is found at the lower end's Z times 0.3048
            // and is used for both ends.
            NGfc2Floor mFloor = null;
            double fLowerElevation = System.Math.Min(this.start.Z, this.end.Z) * 0.3048;
            mFloor = NGFCFloorManager.FindFloorObject(fLowerElevation, false);
            double fUpperElevation = fLowerElevation;

            // GetLevelType returns only 0, 1 or 2, so one branch always replaces both values set
            // above. Take ends converting to 3.0 and 3.6 with radius 0.05. "Top" (0) gives 3.05
            // and 3.65, "Bottom" (2) gives 2.95 and 3.55, and "Middle" (1) keeps 3.0 and 3.6.
            int intTag = this.GetLevelType(element);
            if (intTag == 1)//线中
            {
                fLowerElevation = minZ;
                fUpperElevation = maxZ;
            }
            else if (intTag == 0)//线上标高
            {
                fLowerElevation = minZ + pDiameter1;
                fUpperElevation = maxZ + pDiameter1;
            }
            else if (intTag == 2)//线下标高
            {
                fLowerElevation = minZ - pDiameter1;
                fUpperElevation = maxZ - pDiameter1;
            }

            // The start elevation always gets the lower value and the end elevation the higher
            // one, whichever point is the pipe's actual start. Both are measured from the same
            // floor.
            double fTempValue = fLowerElevation - mFloor.getStructuralElevation();
            pipe.setStartPtTopElev(RevitWriter.WriteElev(fTempValue));
            fTempValue = fUpperElevation - mFloor.getStructuralElevation();
            pipe.setEndPtTopElev(RevitWriter.WriteElev(fTempValue));
            // The level type stored here is one of the comparer's keys, so pipes that differ only
            // in offset reference are written separately.
            pipe.setLevelType(intTag);
            return pipe;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcPipeEdo2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            GfcPipeEdo2ElementMap.Clear();
        }
    }
}
