/*
 * Exports fire wire conduits as line entities, using the same path as the cable conduit exporter.
 * createEntity takes class, materials, lay type and wire standard from pieces of the element name,
 * reads diameter and offset, and writes top elevations above the floor found at the lower end,
 * shifted by half the diameter according to the level type. exportElement de-duplicates through
 * GfcFireElectPipeEdo2ElementMap, and ClearEdoMap resets it.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class GfcFireElectPipeExporter : GfcLineEntityExporter
    {
        #region GfcLineEntityExporter 成员

        public override string NORMERIXType
        {
            get
            {
                return "Wire Conduit(Fire)";
            }
        }

        #endregion

        public GfcFireElectPipeExporter() { }

        /// <summary>
        /// Stores the endpoints in the base for createEntity to read as start and end.
        /// </summary>
        public GfcFireElectPipeExporter(XYZ startArgu, XYZ endArgu)
            : base(startArgu, endArgu)
        {

        }
        protected override NGfc2Entity createEntity(Element element)
        {
            // The line type is written at the end as its integer value in text.
            ElectricLineType elemType = RevitPublicFun.GetElectricLineType(GfcExporter.CurData, element);
            NGfc2FireElectPipe fireElecPipe = new NGfc2FireElectPipe();
            fireElecPipe.setName(RevitWriter.WriteString(element.Name));
            fireElecPipe.setOwnerID(element.Id.IntegerValue);
            fireElecPipe.setBridgeMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
            fireElecPipe.setCircuitNumber(RevitWriter.WriteString(""));
            fireElecPipe.setClass(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));
            fireElecPipe.setDescription(RevitWriter.WriteString(""));
            double size = 0;
            string diameter = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_REFERENCE_LINE_DIAMETER);
            // With no reference diameter the conduit diameter is read instead, but size stays 0
            // here and is derived from that diameter further down.
            if (diameter.Equals(""))
            {
                diameter = RevitPublicFun.OutputPara(element, BuiltInParameter.CONDUIT_DIAMETER);
            }
            else
            {
                size = Convert.ToDouble(diameter) / 2000.0;
            }

            fireElecPipe.setDiameter(Convert.ToDouble(diameter));
            // The wire standard comes from FindStringLast on the element name with index 4.
            fireElecPipe.setElectricalWireStander(RevitWriter.WriteString(GfcEntityExporter.FindStringLast(element.Name, 4)));

            string height = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_OFFSET_PARAM);
            // A missing offset defaults to 0.0.
            if (height.Equals(""))
            {
                height = "0.0";
            }
            fireElecPipe.setEntHeight(Convert.ToDouble(height));

            // Only reached when no reference diameter was found. For example, a conduit diameter
            // of 100 gives a size of 0.05.
            if (RevitPublicFun.IsAlmostEqual(size, 0))
            {
                size = Convert.ToDouble(diameter) / 2000.0;
            }

            double startIDPt = RevitPublicFun.FeetConvert2Meter(start.Z);
            double endIDPt = RevitPublicFun.FeetConvert2Meter(end.Z);
            // Start is always the lower end and end the higher end.
            double minPipeHeight = Math.Min(startIDPt, endIDPt);
            double maxPipeHeight = Math.Max(startIDPt, endIDPt);
            double angleCos = RevitPublicFun.GetLineAngleCos(start, end);
            double temp = minPipeHeight;
            // One floor, found from the lower end's height, is the reference for both elevations.
            NGfc2Floor PipFloor = NGFCFloorManager.FindFloorObject(temp, false);
            int levelType = GetLevelType(element);
            // Level type 0 adds size times the angle cosine to both heights, level type 2
            // subtracts it, and other values add nothing. For example, size 0.05 with cosine 0.5
            // shifts both by 0.025.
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
            // Heights become elevations above the floor's structural elevation, so 4.2 m on a 3.0
            // m floor gives 1.2.
            double X = temp - PipFloor.getStructuralElevation();
            fireElecPipe.setStartPtTopElev(RevitWriter.WriteElev(X));
            X = maxPipeHeight - PipFloor.getStructuralElevation();
            fireElecPipe.setEndPtTopElev(RevitWriter.WriteElev(X));
            fireElecPipe.setLayType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 3)));
            fireElecPipe.setLevelType(levelType);
            fireElecPipe.setMetalRacewayMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
            fireElecPipe.setPipeMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
            // The record's type is the line type's integer value written as text.
            fireElecPipe.setType(RevitWriter.WriteString(((int)elemType).ToString()));
            return fireElecPipe;
        }

        /// <summary>
        /// Returns the index of an equal wire conduit already written, or writes this one first.
        /// </summary>
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcFireElectPipeEdo2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            GfcFireElectPipeEdo2ElementMap.Clear();
        }
    }
}
