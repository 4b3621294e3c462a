/*
 * Base exporter for point-like elements. It writes a section-point shape at an insertion point and
 * an entity aggregated into a floor. The insertion point can come from the constructor or Attach.
 * exportShape may also set it from an in-place model or the bounding box, which changes what
 * exportEdo and the derived createEntity methods later read from InsertPt.
 */
namespace RevitExport.GALMEDEX
{
    using System;
    using Autodesk.Revit.DB;
    using braletor.objectbufnet;

    public class GfcPointEntityExporter : GfcEntityExporter
    {
        /// <summary>
        /// Insertion point in Revit coordinates; null means it is derived from the element.
        /// </summary>
        protected XYZ InsertPt;

        public GfcPointEntityExporter(XYZ pt)
        {
            this.InsertPt = pt;
        }

        public GfcPointEntityExporter()
        {
        }

        public void Attach(XYZ pt)
        {
            this.InsertPt = pt;
        }

        #region override functions

        protected override int exportEdo(Element element, NGfc2Entity entity)
        {
            if (element == null)
                return -1;

            int floorIndex = -1;
            // The floor is searched at the insertion Z times 0.3048, so 10 feet looks up 3.048;
            // without an insertion point the floor is found from the element.
            if (this.InsertPt != null)
            {
                floorIndex = NGFCFloorManager.FindFloor(this.InsertPt.Z * 0.3048, false);
            }
            else
            {
                floorIndex = NGFCFloorManager.FindFloor(element, false);
            }

            int edoIndex = RevitWriter.WriteEntity(entity);
            NGfc2RelAggregates rAgg = new NGfc2RelAggregates();
            rAgg.setRelatingObject(floorIndex);
            rAgg.addRelatedObjects(edoIndex);
            RevitWriter.WriteEntity(rAgg);

            this.edoIndex = edoIndex;
            return edoIndex;
        }

        protected override int exportShape(Element element)
        {
            if (element == null || !(element is FamilyInstance))
                return -1;

            NGfc2SectionPointShape shape = new NGfc2SectionPointShape();
            LocationPoint location = element.Location as LocationPoint;
            if (location != null)
            {
                // The angle is set only for point locations; if reading the rotation fails, the
                // shape's angle is left unset.
                try
                {
                    double rotation = location.Rotation;
                    shape.setAngle(location.Rotation);
                }
                catch (System.Exception)
                {
                }
            }

            shape.setLocalCoordinate(RevitWriter.GetCoordinate3d());

            XYZ inPlacePt = null;
            // When an in-place model's insertion point can be obtained, it replaces any attached
            // InsertPt.
            if (IsInPlaceModel(element) && GetInPlaceModelInsertPoint(element, ref inPlacePt))
            {
                InsertPt = inPlacePt;
            }

            // Order of choice: InsertPt, then the location point, then the centre of the bounding
            // box.
            if (InsertPt != null)
            {
                shape.setInsertPt(RevitWriter.WritePoint2d(InsertPt));
            }
            else if (location != null)
            {
                shape.setInsertPt(RevitWriter.WritePoint2d(location.Point));
            }
            else
            {
                BoundingBoxXYZ bdBox = element.get_BoundingBox(null);
                // Centre of the model bounding box: Min (0,0,0) and Max (2,4,6) give (1,2,3). The
                // result is also kept in InsertPt, and the element must have a bounding box.
                InsertPt = bdBox.Min + (bdBox.Max - bdBox.Min) / 2;
                shape.setInsertPt(RevitWriter.WritePoint2d(InsertPt));
            }
            shape.setMirrorFlag(false);

            return RevitWriter.WriteEntity(shape);
        }

        #endregion override functions
    }
}
