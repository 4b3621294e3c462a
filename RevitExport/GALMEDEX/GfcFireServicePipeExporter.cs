/*
 * Exports Revit pipes as fire service pipe line entities. createEntity reads segment, material,
 * insulation, system and diameter parameters from the pipe, and turns the endpoint heights into
 * top elevations above the floor found at the lower end, shifted by half the diameter according to
 * the level type. exportElement de-duplicates through GfcFireServicePipeEdo2ElementMap, and
 * ClearEdoMap resets it.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace RevitExport.GALMEDEX
{
    class GfcFireServicePipeExporter : GfcLineEntityExporter
        {
            #region GfcLineEntityExporter 成员

            public override string NORMERIXType
            {
                get
                {
                    return "Pipe(Fire)";
                }
            }

            #endregion

            public GfcFireServicePipeExporter() { }

            public GfcFireServicePipeExporter(XYZ ptStart, XYZ ptEnd)
                : base(ptStart, ptEnd)
            {

            }
            /// <summary>
            /// Returns null for anything that is not a Pipe.
            /// </summary>
            protected override NGfc2Entity createEntity(Element element)
            {
                if (!(element is Pipe))
                    return null;

                Pipe curElement = element as Pipe;

                double startIDPt = RevitPublicFun.FeetConvert2Meter(start.Z);
                double endIDPt = RevitPublicFun.FeetConvert2Meter(end.Z);
                // Start always takes the lower end and end the higher end.
                double minPipeHeight = Math.Min(startIDPt, endIDPt);
                double maxPipeHeight = Math.Max(startIDPt, endIDPt);
                NGfc2FireServicePipe gfcVenPipe = new NGfc2FireServicePipe();
                gfcVenPipe.setName(RevitWriter.WriteString(curElement.Name));
                gfcVenPipe.setOwnerID(element.Id.IntegerValue);
                gfcVenPipe.setDescription(RevitWriter.WriteString(""));
                // The pipe segment parameter is written as the link type.
                string type = RevitPublicFun.OutputPara(curElement.get_Parameter(BuiltInParameter.RBS_PIPE_SEGMENT_PARAM));
                gfcVenPipe.setLinkType(RevitWriter.WriteString(type));
                string material = RevitPublicFun.OutputPara(curElement.get_Parameter(BuiltInParameter.PIPE_MATERIAL_PARAM));
                gfcVenPipe.setMaterial(RevitWriter.WriteString(material));
                // The same "Insulation Type" value goes into both protect material fields.
                string insulationMaterial = RevitPublicFun.GetParameterValueByName(element, "Insulation Type");
                gfcVenPipe.setProtectMaterial(RevitWriter.WriteString(insulationMaterial));
                gfcVenPipe.setProtectLayerMaterial(RevitWriter.WriteString(insulationMaterial));
                double Thickness = Convert.ToDouble(RevitPublicFun.OutputPara(curElement.get_Parameter(BuiltInParameter.RBS_INSULATION_THICKNESS)));
                // Math.Round with 0 digits rounds halves to even, so 25.4 gives 25 and 24.5 gives
                // 24.
                gfcVenPipe.setProtectThickness(Math.Round(Thickness, 0));
                string systemNumber = "";
                // Pipes with no MEP system get an empty system number.
                if (curElement.MEPSystem != null)
                {
                    systemNumber = curElement.MEPSystem.Name;
                }
                gfcVenPipe.setSystemNumber(RevitWriter.WriteString(systemNumber));
                string systemType = RevitPublicFun.OutputPara(curElement.get_Parameter(BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM));
                gfcVenPipe.setSystemType(RevitWriter.WriteString(systemType));
                string Diameter = RevitPublicFun.OutputPara(curElement.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM));
                gfcVenPipe.setWaterPipeDiameter(RevitWriter.WriteString(Diameter));

                // When the base's dn is not -1, it replaces the diameter written above. The size
                // below still comes from the diameter parameter.
                if (dn != -1)
                {
                    gfcVenPipe.setWaterPipeDiameter(RevitWriter.WriteString(dn.ToString()));
                }

                // Size is half the diameter divided by 1000; for example, 100 gives 0.05.
                double size = Convert.ToDouble(Diameter)/2000.0;
                double angleCos = RevitPublicFun.GetLineAngleCos(start, end);
                double temp = minPipeHeight;
                // The floor is found from the lower end's height in metres, and both elevations
                // are measured from it.
                NGfc2Floor PipFloor = NGFCFloorManager.FindFloorObject(temp, false);
                int levelType = GetLevelType(element);
                // Level type 0 raises both heights by size times the angle cosine and level type 2
                // lowers them; other values leave them unchanged.
                if (levelType == 0)
                {
                    temp = temp + size * angleCos;
                    maxPipeHeight = maxPipeHeight + size * angleCos;
                }
                else if (levelType == 2)
                {
                    temp = temp - size * angleCos;
                    maxPipeHeight = maxPipeHeight - size * angleCos;
                }
                // Heights become elevations above the floor's structural elevation, so 3.25 m on a
                // 3.0 m floor gives 0.25.
                double X = temp - PipFloor.getStructuralElevation();
                gfcVenPipe.setStartPtTopElev(RevitWriter.WriteElev(X));
                X = maxPipeHeight - PipFloor.getStructuralElevation();
                gfcVenPipe.setEndPtTopElev(RevitWriter.WriteElev(X));
                gfcVenPipe.setLevelType(levelType);
                return gfcVenPipe;
            }

            protected override int exportElement(NGfc2Entity entity)
            {
                return GfcFireServicePipeEdo2ElementMap.FindEdoElement(entity);
            }

            public override void ClearEdoMap()
            {
                GfcFireServicePipeEdo2ElementMap.Clear();
            }
        }
}
