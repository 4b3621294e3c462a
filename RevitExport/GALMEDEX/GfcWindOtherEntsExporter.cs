/*
 * Exports other air-system elements hosted on a run as NGfc2WindOtherEnts entities. createEntity
 * fills the name, system type, parsed diameter and length, material and pipe type strings, and
 * elevation. exportShape writes a point section from the rotation and insertion point. exportEdo
 * writes the entity and links it to its floor and to its host, and ClearEdoMap empties the shared
 * map that exportElement uses.
 */
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class GfcWindOtherEntsExporter : GfcHostRelaionPointExporter
    {
        public override string NORMERIXType
        {
            get
            {
                return "Others(ACMV)";
            }
        }
        public GfcWindOtherEntsExporter() { }
        public GfcWindOtherEntsExporter(MEPCurveExtend element, int host) : base(element, host) { }
        protected override int exportShape(Element element)
        {
            if (element == null)
            {
                return -1;
            }

            NGfc2SectionPointShape section = new NGfc2SectionPointShape();

            // Only point-located elements have a rotation; any other location, or an exception
            // while reading the rotation, keeps the angle at 0.
            double angle = 0;
            Location locate = element.Location;
            if (locate is LocationPoint)
            {
                try
                {
                    angle = (locate as LocationPoint).Rotation;
                }
                catch { }
            }
            XYZ insertPt = GetInsetPt(element);

            section.setAngle(angle);
            section.setLocalCoordinate(RevitWriter.GetCoordinate3d());
            section.setInsertPt(RevitWriter.WritePoint2d(insertPt));
            section.setMirrorFlag(false);

            return RevitWriter.WriteEntity(section);
        }
        protected override int exportEdo(Element element, NGfc2Entity entity)
        {
            if (element == null)
            {
                return -1;
            }
            // The floor is chosen from the parent's Z converted from feet to metres.
            int floorIndex = NGFCFloorManager.FindFloor((GetParentZ(element)) * 0.3048, false);
            // The entity is written here directly, not through GfcWindOtherEntsEdo2ElementMap, and
            // it must be written before the relations that cite its index.
            int element_Index = RevitWriter.WriteEntity(entity);
            NGfc2RelAggregates agg = new NGfc2RelAggregates();
            agg.setRelatingObject(floorIndex);
            agg.addRelatedObjects(element_Index);
            RevitWriter.WriteEntity(agg);

            // hostIndex comes from the exporter's host; this relation ties the element to that
            // host run.
            NGfc2RelAttach attach = new NGfc2RelAttach();
            attach.setRelatingObject(hostIndex);
            attach.addRelatedObjects(element_Index);
            RevitWriter.WriteEntity(attach);
            edoIndex = element_Index;
            return element_Index;
        }
        protected override NGfc2Entity createEntity(Element element)
        {
            NGfc2WindOtherEnts fitting = new NGfc2WindOtherEnts();
            fitting.setName(RevitWriter.WriteString(element.Name));
            fitting.setDescription(RevitWriter.WriteString(""));
            fitting.setOwnerID(element.Id.IntegerValue);
            // The system type is the element name, not a parameter value.
            fitting.setSystemType(RevitWriter.WriteString(element.Name));

            string dn = RevitPublicFun.GetParameterValueByName(element, "Nominal Diameter");
            double diameter = 0;
            // A value that does not parse as a plain number, such as text with a unit suffix,
            // leaves the diameter at 0.
            double.TryParse(dn, out diameter);
            fitting.setDiameter(diameter);

            fitting.setMaterial(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));

            string pipeLen = RevitPublicFun.GetParameterValueByName(element, "Length");
            int pl = 0;
            // Length must parse as a whole number; "1500.5" or an empty value gives 0.
            int.TryParse(pipeLen, out pl);
            fitting.setPipeLen(pl);

            string normerixType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            // An empty sub-type falls back to FindString(element.Name, 0).
            if (!string.IsNullOrEmpty(normerixType))
            {
                fitting.setPipeType(RevitWriter.WriteString(normerixType));
            }
            else
            {
                fitting.setPipeType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));
            }
            NGfc2Floor floor = NGFCFloorManager.FindFloorObject((GetParentZ(element)) * 0.3048, false);
            // This elevation scales Z by the project LinearScale divided by 1000, while the floor
            // itself is found from the parent's Z in metres.
            double elev =( GetInsetPt(element).Z)*Revit2GFCModel.ProjectSetting.LinearScale/1000 - floor.getStructuralElevation();
            fitting.setDevElev(RevitWriter.WriteElev(elev)); 
            return fitting;
        }
        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcWindOtherEntsEdo2ElementMap.FindEdoElement(entity);
        }
        public override void ClearEdoMap()
        {
            GfcWindOtherEntsEdo2ElementMap.Clear();
        }
    }
}
