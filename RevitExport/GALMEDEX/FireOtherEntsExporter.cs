/*
 * Exports "other" fire elements as point entities tied to a host and a floor. createEntity builds
 * the NGfc2FireOtherEnts record from the element's name and parameters and works out its elevation
 * relative to a floor. exportShape writes the point shape with the element's rotation and insert
 * point. exportEdo writes the record, links it to a floor through NGfc2RelAggregates and, for
 * sub-type "0", to the host through NGfc2RelAttach. De-duplication of records goes through the
 * static GfcFireOtherEnts2ElementMap, which ClearEdoMap resets.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace RevitExport.GALMEDEX
{
    class FireOtherEntsExporter : GfcHostRelaionPointExporter
        {

            #region GfcHostRelaionPointExporter 成员

            public override string NORMERIXType
            {
                get
                {
                    return "Others(Fire)";
                }
            }

            #endregion

            public FireOtherEntsExporter() { }

            /// <summary>
            /// Passes the MEP curve wrapper and the host index to the base; exportEdo later uses
            /// hostIndex for the attach relation.
            /// </summary>
            public FireOtherEntsExporter(MEPCurveExtend element, int host) : base(element, host) { }

            /// <summary>
            /// Returns -1 for a null element; otherwise returns the written entity's index and also
            /// keeps it in edoIndex.
            /// </summary>
            protected override int exportEdo(Element element, NGfc2Entity entity)
            {
                if (element == null)
                    return -1;

                string type = GetSubType(element);
                int pipeIndex = -1;
                if (type.Equals("0"))
                {
                    // For sub-type "0" the floor comes from the parent's Z, converted from feet to
                    // metres by 0.3048; otherwise it comes from the insert point's Z.
                    pipeIndex = NGFCFloorManager.FindFloor(GetParentZ(element) * 0.3048, false);
                }
                else
                {
                    pipeIndex = NGFCFloorManager.FindFloor(GetInsetPt(element).Z * 0.3048, true);
                }

                // The entity has to be written first, because its index is what the relations
                // below refer to.
                int myIndex = RevitWriter.WriteEntity(entity);
                // The aggregate relation makes the floor found above the owner of the new entity.
                NGfc2RelAggregates relAggregate = new NGfc2RelAggregates();
                relAggregate.setRelatingObject(pipeIndex);
                relAggregate.addRelatedObjects(myIndex);
                RevitWriter.WriteEntity(relAggregate);

                // Only sub-type "0" entities are attached to the host given at construction.
                if (type.Equals("0"))
                {
                    NGfc2RelAttach gfcAttach = new NGfc2RelAttach();
                    gfcAttach.setRelatingObject(hostIndex);
                    gfcAttach.addRelatedObjects(myIndex);
                    RevitWriter.WriteEntity(gfcAttach);
                }

                edoIndex = myIndex;

                return myIndex;
            }

            /// <summary>
            /// Fills the record without writing it; writing happens later in exportEdo or through
            /// the map.
            /// </summary>
            protected override NGfc2Entity createEntity(Element element)
            {
                if (element == null)
                    return null;

                NGfc2FireOtherEnts gfcPipe = new NGfc2FireOtherEnts();

                gfcPipe.setOwnerID(element.Id.IntegerValue);
                gfcPipe.setDescription(RevitWriter.WriteString(""));
                gfcPipe.setName(RevitWriter.WriteString(element.Name));
                gfcPipe.setMaterial(RevitWriter.WriteString(element.Name));

                string normerixType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
                if (!string.IsNullOrEmpty(normerixType))
                {
                    gfcPipe.setClass(RevitWriter.WriteString(normerixType));
                }
                else
                {
                    gfcPipe.setClass(RevitWriter.WriteString(element.Name));
                }
                gfcPipe.setPipeType(RevitWriter.WriteString(element.Name));

                // Both parameter lookups match on a name that contains the given text, not on the
                // full name.
                string stander = RevitPublicFun.GetParameterValueByContainsName(element, "Nominal Diameter");
                gfcPipe.setStander(RevitWriter.WriteString(stander));

                string lenStr = RevitPublicFun.GetParameterValueByContainsName(element, "Length");

                int len = 0;
                // An empty or non-integer length leaves len at 0, so "1500" gives 1500 but
                // "1500.0" gives 0.
                int.TryParse(lenStr, out len);
                gfcPipe.setPipeLen(len);

                string systemType = RevitPublicFun.GetParameterValueByName(element, "System Type");
                gfcPipe.setSystemType(RevitWriter.WriteString(systemType));

                // GetSubType returns "0" for every element, so the first elevation branch below is
                // the one taken.
                string type = GetSubType(element);
                double elev = 0.0;
                if (type.Equals("0"))
                {
                    NGfc2Floor floor = NGFCFloorManager.FindFloorObject(GetParentZ(element) * 0.3048, false);
                    // The floor is chosen by the parent's height, but the elevation uses the
                    // insert point's Z, scaled by the project's LinearScale and divided by 1000,
                    // minus that floor's structural elevation.
                    elev = GetInsetPt(element).Z * Revit2GFCModel.ProjectSetting.LinearScale / 1000.0 - floor.getStructuralElevation();
                }
                else
                {
                    NGfc2Floor floor = NGFCFloorManager.FindFloorObject(GetInsetPt(element).Z * 0.3048, true);
                    elev = GetInsetPt(element).Z * Revit2GFCModel.ProjectSetting.LinearScale / 1000.0 - floor.getStructuralElevation();
                }

                gfcPipe.setDevElev(RevitWriter.WriteElev(elev));
                // The diameter is written as 0; the pipe size is carried in the standard string
                // instead.
                gfcPipe.setDiameter(0);
                gfcPipe.setType(RevitWriter.WriteString(type));

                return gfcPipe;
            }

            /// <summary>
            /// Writes a section point shape and returns its index, or -1 for a null element.
            /// </summary>
            protected override int exportShape(Element element)
            {
                if (element == null)
                    return -1;

                NGfc2SectionPointShape gfcShape = new NGfc2SectionPointShape();

                double angle = 0;
                Location location = element.Location;
                if (location is LocationPoint)
                {
                    // Rotation is read only for point-placed elements; if reading it throws, angle
                    // stays 0.
                    try
                    {
                        angle = (location as LocationPoint).Rotation;
                    }
                    catch
                    {
                    }
                }

                // Only X and Y of the insert point go into the shape, through WritePoint2d.
                XYZ myPt = GetInsetPt(element);
                gfcShape.setAngle(angle);
                gfcShape.setLocalCoordinate(RevitWriter.GetCoordinate3d());
                gfcShape.setInsertPt(RevitWriter.WritePoint2d(myPt));
                gfcShape.setMirrorFlag(false);

                return RevitWriter.WriteEntity(gfcShape);
            }

            /// <summary>
            /// Returns the index of an equal record that was already written, or writes this one
            /// and returns its new index.
            /// </summary>
            protected override int exportElement(NGfc2Entity entity)
            {
                return GfcFireOtherEnts2ElementMap.FindEdoElement(entity);
            }

            public override void ClearEdoMap()
            {
                GfcFireOtherEnts2ElementMap.Clear();
            }

            /// <summary>
            /// Reads the category id but discards it, and returns "0" whatever the element is.
            /// </summary>
            private string GetSubType(Element element)
            {
                _ = element.Category.Id.IntegerValue;
                return "0";
            }
        }
}
