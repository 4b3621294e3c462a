/*
 * Turns a Pipe between the start and end points of the line exporter into an NGfc2HeatingPipe.
 * Heights are converted to metres and ordered low to high, and insulation, system and size come
 * from pipe parameters. The two end elevations are shifted by radius times the line angle cosine
 * according to the level type, then stored relative to the floor found at the lower end.
 * exportElement writes each distinct pipe once through GfcHeatingPipeEdo2ElementMap.
 */
using System;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
    class GfcHeatingPipeExporter : GfcLineEntityExporter
    {
        public override string NORMERIXType
        {
            get
            {
                return "管道(暖)";
            }
        }
        public GfcHeatingPipeExporter() { }
        public GfcHeatingPipeExporter(XYZ startArgu, XYZ endArgu) : base(startArgu, endArgu) { }

        protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
        {
            // Non-pipes give null, so Export writes nothing for them.
            if (element is Pipe == false) return null;
            Pipe pipe = element as Pipe;
            double startHeight = RevitPublicFun.FeetConvert2Meter(start.Z);
            double endHeight = RevitPublicFun.FeetConvert2Meter(end.Z);
                //区分管道的高低端
            double pipeHeight1 = Math.Min(startHeight, endHeight);//低端
            double pipeHeight2 = Math.Max(startHeight, endHeight);//高端
            NGfc2HeatingPipe pipeObject = new NGfc2HeatingPipe();
            //Ojectbase
            pipeObject.setOwnerID(element.Id.IntegerValue);
            pipeObject.setName(RevitWriter.WriteString(pipe.Name));
            //EntityBase
            pipeObject.setDescription(RevitWriter.WriteString(""));
            //采暖管
            pipeObject.setLinkType(RevitWriter.WriteString(RevitPublicFun.GetParameterValueByName(element,"连接类型")));
            string pipeMater1 = RevitPublicFun.OutputPara(pipe.get_Parameter(BuiltInParameter.RBS_PIPE_MATERIAL_PARAM));
            pipeObject.setMaterial(RevitWriter.WriteString(pipeMater1));
            string pipeMater2 = RevitPublicFun.OutputPara(pipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_TYPE));
            pipeObject.setProtectMaterial(RevitWriter.WriteString(pipeMater2));
            pipeObject.setProtectLayerMaterial(RevitWriter.WriteString(pipeMater2));
            double thickness = Convert.ToDouble(RevitPublicFun.OutputPara(pipe.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS)));
            pipeObject.setProtectThickness(Math.Round(thickness, 0));
            string pipeGroup = "";
            if (pipe.MEPSystem!= null)
            {
                pipeGroup = pipe.MEPSystem.Name;//系统编号
            }

            pipeObject.setSystemNumber(RevitWriter.WriteString(pipeGroup));//未指定时，为空值

            string pipeType = RevitPublicFun.OutputPara(pipe.get_Parameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM));//系统类型
            pipeObject.setSystemType(RevitWriter.WriteString(pipeType));//未指定时，为空值        

            string pipediameter1 = RevitPublicFun.OutputPara(pipe.get_Parameter(BuiltInParameter.RBS_CALCULATED_SIZE));//管径
            pipeObject.setWaterPipeDiameter(RevitWriter.WriteString(pipediameter1));//单位为mm
            // A dn other than -1 replaces the calculated size text.
            if (dn != -1)
            {
                pipeObject.setWaterPipeDiameter(RevitWriter.WriteString(dn.ToString()));//单位为mm
            }

            // Radius in metres from the millimetre size text, always the calculated size rather
            // than dn: 100 gives 0.05.
            double pipeRadius = Convert.ToDouble(pipediameter1) / 2000;//缩回半径
            double pipeAngle = RevitPublicFun.GetLineAngleCos(start, end);//直线夹角余弦值

            double startInsertPtElev = pipeHeight1;
            // The floor is chosen from the lower end before any shift.
            NGfc2Floor topFloor = NGFCFloorManager.FindFloorObject(startInsertPtElev);
            int type = GetLevelType(element);
            // 0-起点是本层顶标高，1-起点是中间标高，2-起点是层底标高,3-其他(终点剪切位置数值时，会出现平层情况，造成底标高计算错误进而造成参数与几何信息不符)
            if (type == 0)
            { 
                // 0:起点是本层顶标高
                startInsertPtElev += pipeRadius*pipeAngle;
                pipeHeight2 += pipeRadius * pipeAngle; 
            }
            else if (type == 2)
            {
                // 2:起点是层底标高
                startInsertPtElev -= pipeRadius * pipeAngle;
                pipeHeight2 -= pipeRadius * pipeAngle;
            }

            // Both elevations are measured from the same floor's structural elevation.
            double pipeStartHeight = startInsertPtElev - topFloor.getStructuralElevation();
            pipeObject.setStartPtTopElev(RevitWriter.WriteElev(pipeStartHeight));
            pipeStartHeight = pipeHeight2- topFloor.getStructuralElevation();
            pipeObject.setEndPtTopElev(RevitWriter.WriteElev(pipeStartHeight));
            pipeObject.setLevelType(type);
            return pipeObject;
        }
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcHeatingPipeEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcHeatingPipeEdo2ElementMap.Clear();
        }
    }
}
