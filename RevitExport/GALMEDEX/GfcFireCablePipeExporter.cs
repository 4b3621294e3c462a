/*
 * Exports fire cable conduits as line entities between the base's start and end points.
 * createEntity takes most text fields from pieces of the element name, reads the diameter and
 * offset, and turns the endpoint heights into top elevations above the floor found at the lower
 * end, shifted by half the diameter according to the level type. exportElement de-duplicates
 * through GfcFireCablePipeEdo2ElementMap, and ClearEdoMap resets it.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class GfcFireCablePipeExporter : GfcLineEntityExporter
        {
            #region GfcLineEntityExporter 成员

            public override string NORMERIXType
            {
                get
                {
                    return "Cable Conduit(Fire)";
                }
            }

            #endregion
            public GfcFireCablePipeExporter() { }

            /// <summary>
            /// Stores the start and end points in the base; createEntity reads them as start and
            /// end.
            /// </summary>
            public GfcFireCablePipeExporter(XYZ startArgu, XYZ endArgu)
                : base(startArgu, endArgu)
            {
            }
            protected override NGfc2Entity createEntity(Element element)
            {
                // The electric line type ends up as the record's type, written as its integer
                // value in text.
                ElectricLineType elemType = RevitPublicFun.GetElectricLineType(GfcExporter.CurData, element);
                NGfc2FireCablePipe fireCablePipe = new NGfc2FireCablePipe();
                fireCablePipe.setName(RevitWriter.WriteString(element.Name));
                fireCablePipe.setOwnerID(element.Id.IntegerValue);
                // Bridge, raceway and pipe material all take the same name piece, from FindString
                // with index 1.
                fireCablePipe.setBridgeMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
                fireCablePipe.setCircuitNumber(RevitWriter.WriteString(""));
                fireCablePipe.setClass(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));
                fireCablePipe.setDescription(RevitWriter.WriteString(""));
                fireCablePipe.setElectricalWireStander(RevitWriter.WriteString(GfcEntityExporter.FindStringLast(element.Name, 4)));
                fireCablePipe.setLayType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 3)));
                fireCablePipe.setMetalRacewayMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
                fireCablePipe.setPipeMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
                double size = 0;
                // The reference line diameter comes first, and its size is set here; the conduit
                // diameter is only a fallback.
                string diameter = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_REFERENCE_LINE_DIAMETER);
                // When only the conduit diameter is available, size stays 0 here and the
                // fallback below takes over.
                if (diameter.Equals(""))
                {
                    diameter = RevitPublicFun.OutputPara(element, BuiltInParameter.CONDUIT_DIAMETER);
                }
                else
                {
                    size = Convert.ToDouble(diameter) / 2000.0;
                }

                fireCablePipe.setDiameter(Convert.ToDouble(diameter));

                string height = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_OFFSET_PARAM);
                // An empty offset is written as 0.0 rather than left unparsed.
                if (height.Equals(""))
                {
                    height = "0.0";
                }
                fireCablePipe.setEntHeight(Convert.ToDouble(height));

                // Fallback size taken from the conduit diameter. For example, 25 gives a size of 0.0125.
                if (RevitPublicFun.IsAlmostEqual(size, 0))
                {
                    size = Convert.ToDouble(diameter) / 2000.0;
                }

                double startIDPt = RevitPublicFun.FeetConvert2Meter(start.Z);
                double endIDPt = RevitPublicFun.FeetConvert2Meter(end.Z);
                // Start always gets the lower end and end the higher end, whichever way the
                // element runs.
                double minPipeHeight = Math.Min(startIDPt, endIDPt);
                double maxPipeHeight = Math.Max(startIDPt, endIDPt);
                double angleCos = RevitPublicFun.GetLineAngleCos(start, end);
                double temp = minPipeHeight;
                // The floor is looked up from the lower end's height in metres, and both
                // elevations are measured from it.
                NGfc2Floor PipFloor = NGFCFloorManager.FindFloorObject(temp, false);
                int levelType = GetLevelType(element);
                // Level type 0 raises both heights by size times the line's angle cosine and level
                // type 2 lowers them; any other value leaves them as they are. For example, size
                // 0.0125 and cosine 1 shift both by 12.5 mm in metres.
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
                // Each elevation is given relative to the floor's structural elevation, so 3.5 m
                // on a floor at 3.0 m gives 0.5.
                double X = temp - PipFloor.getStructuralElevation();
                fireCablePipe.setStartPtTopElev(RevitWriter.WriteElev(X));
                X = maxPipeHeight - PipFloor.getStructuralElevation();
                fireCablePipe.setEndPtTopElev(RevitWriter.WriteElev(X));
                fireCablePipe.setLevelType(levelType);
                fireCablePipe.setType(RevitWriter.WriteString(((int)elemType).ToString()));
                return fireCablePipe;
            }

            /// <summary>
            /// Returns the index of an equal conduit already written, or writes this one.
            /// </summary>
            protected override int exportElement(NGfc2Entity entity)
            {
                return GfcFireCablePipeEdo2ElementMap.FindEdoElement(entity);
            }

            public override void ClearEdoMap()
            {
                GfcFireCablePipeEdo2ElementMap.Clear();
            }
        }
}
