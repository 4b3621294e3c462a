/*
 * Turns a Revit element into an NGfc2VentWaterPipeParts entity carrying its name, owner id,
 * sub-type class, the host run's connection type, nominal diameter, system classification and
 * elevation above its floor. Writing goes through GfcVentWaterPipePartsEdo2ElementMap, so equal
 * parts share one written entity, and ClearEdoMap resets that shared cache.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class GfcVentWaterPipePartsExporter : GfcHostRelaionPointExporter
    {

        public override string NORMERIXType
        {
            get
            {
                return "Pipe Ancillaries & Valve_Flange[ACMV](ACMV)";
            }
        }
         /// <summary>
         /// The parameterless constructor lets the generic pipe manager create this exporter with
         /// new() and supply the host afterwards through Attach.
         /// </summary>
         public GfcVentWaterPipePartsExporter() { }
         public GfcVentWaterPipePartsExporter(MEPCurveExtend element, int host) : base(element, host)
         {
         }
        protected override NGfc2Entity createEntity(Element element)
        {
            NGfc2VentWaterPipeParts fitting = new NGfc2VentWaterPipeParts();
            fitting.setName(RevitWriter.WriteString(element.Name));
            fitting.setOwnerID(element.Id.IntegerValue);

            string normerixType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            fitting.setClass(RevitWriter.WriteString(normerixType));
            fitting.setDescription(RevitWriter.WriteString(""));

            // Connection type is read from the host run; a part with no host run attached has none.
            string linkType = RevitPublicFun.GetParameterValueByName(parent == null ? null : parent.Host, "Connection Type");
            fitting.setLinkType(RevitWriter.WriteString(linkType));

            string diameter = RevitPublicFun.GetParameterValueByName(element, "Nominal Diameter");
            fitting.setStander(RevitWriter.WriteString(diameter));

            string systemType = RevitPublicFun.GetParameterValueByName(element, "System Classification");
            fitting.setSystemType(RevitWriter.WriteString(systemType));

            // Z is in feet and is scaled by 0.3048 to metres before the floor's structural
            // elevation is subtracted; for example, Z = 10 ft gives 3.048 minus that elevation.
            double elev = (GetInsetPt(element).Z) * 0.3048 - NGFCFloorManager.FindFloorObject(element, false).getStructuralElevation();
            fitting.setPipeDevElev(RevitWriter.WriteElev(elev)); 

            return fitting;
        }
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcVentWaterPipePartsEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcVentWaterPipePartsEdo2ElementMap.Clear();
        }
    }
}
