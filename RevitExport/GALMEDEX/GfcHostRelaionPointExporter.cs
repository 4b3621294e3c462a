/*
 * Exports a point element that sits on a host MEP curve. It writes a section-point shape and an
 * entity that is tied both to a floor and to a host entity. The parent curve extension and the
 * host index come from the two-argument constructor or from Attach, and they must be set before
 * export. exportEdo nests the written entity under hostIndex, and GetInsetPt and GetParentZ both
 * read parent. GetParentZ chooses the height used for floor lookup. GetInsetPt gives the insertion
 * point snapped onto the parent line, and derived exporters reuse both methods when filling their
 * entity fields.
 */
namespace RevitExport.GALMEDEX
{
    using System;
    using Autodesk.Revit.DB;
    using braletor.objectbufnet;

    internal class GfcHostRelaionPointExporter : GfcPointEntityExporter
    {

        #region 是否需要扩展到这里成员变量

        protected MEPCurveExtend parent;

        /// <summary>
        /// Index of the entity the exported one is nested under; it stays -1 unless the
        /// two-argument constructor or Attach sets it.
        /// </summary>
        protected int hostIndex = -1;

        #endregion 是否需要扩展到这里成员变量

        #region 类、析构函数

        public GfcHostRelaionPointExporter()
        {
        }

        public GfcHostRelaionPointExporter(MEPCurveExtend element, int host)
        {
            this.parent = element;
            this.hostIndex = host;
        }

        #endregion 类、析构函数

        public void Attach(MEPCurveExtend element, int host)
        {
            this.parent = element;
            this.hostIndex = host;
        }

        #region 重载函数

        /// <summary>
        /// Writes the entity first, because both relations need its index. The aggregate places it
        /// on the floor found at the parent's height, and the nest places it under hostIndex.
        /// </summary>
        protected override int exportEdo(Element element, NGfc2Entity entity)
        {
            if (element == null)
                return -1;

            double parentZ = this.GetParentZ(element);
            // GetParentZ returns a Revit coordinate in feet, so the 0.3048 factor gives metres for
            // the floor search; a Z of 10 feet looks up the floor at 3.048.
            int floorIndex = NGFCFloorManager.FindFloor(parentZ * 0.3048, false);
            int edoIndex = RevitWriter.WriteEntity(entity);
            NGfc2RelAggregates rAgg = new NGfc2RelAggregates();
            rAgg.setRelatingObject(floorIndex);
            rAgg.addRelatedObjects(edoIndex);
            RevitWriter.WriteEntity(rAgg);

            NGfc2RelNests nRep = new NGfc2RelNests();
            nRep.setRelatingObject(this.hostIndex);
            nRep.addRelatedObjects(edoIndex);
            RevitWriter.WriteEntity(nRep);

            this.edoIndex = edoIndex;
            return edoIndex;
        }

        protected override int exportShape(Element element)
        {
            if (element == null || !(element is FamilyInstance))
                return -1;

            NGfc2SectionPointShape shape = new NGfc2SectionPointShape();
            LocationPoint location = element.Location as LocationPoint;
            double angle = 0;
            // If the location is not a LocationPoint, reading Rotation fails, and that or any
            // other failure here is swallowed, leaving the angle at 0.
            try
            {
                angle = location.Rotation;
            }
            catch { }
            shape.setAngle(angle);
            shape.setLocalCoordinate(RevitWriter.GetCoordinate3d());
            // The 2D insertion point is GetInsetPt's result, so it lies on the parent curve
            // whenever a parent is attached and the projection succeeds.
            shape.setInsertPt(RevitWriter.WritePoint2d(this.GetInsetPt(element)));

            shape.setMirrorFlag(false);

            return RevitWriter.WriteEntity(shape);
        }

        #endregion 重载函数

        /// <summary>
        /// Chooses a start point: an in-place model's insertion point when the element has a point
        /// location, otherwise the location point, or the lower end of a curve location. With a
        /// parent attached, that point is then projected onto the bounded line from parent.Start to
        /// parent.End.
        /// </summary>
        protected XYZ GetInsetPt(Element element)
        {
            if (element == null)
            {
                throw new System.InvalidOperationException();
            }
            XYZ inPlacePt = null;
            if (IsInPlaceModel(element))
            {
                GetInPlaceModelInsertPoint(element, ref inPlacePt);
            }
            XYZ originPt = null;
            Location location = element.Location;
            if (location is LocationPoint)
            {
                if (inPlacePt != null)
                {
                    originPt = inPlacePt;
                }
                else
                {
                    originPt = (location as LocationPoint).Point;
                }
            }
            else if (location is LocationCurve)
            {
                XYZ start = (location as LocationCurve).Curve.GetEndPoint(0);
                XYZ end = (location as LocationCurve).Curve.GetEndPoint(1);
                // Takes the lower endpoint; when both ends have the same Z the start point is
                // used.
                originPt = start.Z > end.Z ? end : start;
            }
            if (parent == null)
                return originPt;
            try
            {
                // Projecting onto a bounded line gives the nearest point on the segment, so a
                // point past either end snaps to that end. If building the line or projecting
                // throws, the unprojected point is returned.
                IntersectionResult rlt = Line.CreateBound(parent.Start, parent.End).Project(originPt);
                if (rlt != null)
                {
                    originPt = rlt.XYZPoint;
                }
            }
            catch (System.Exception)
            { }
            return originPt;
        }

        //获取父类元素的Z值

        protected double GetParentZ(Element element)
        {
            // Without a parent, returns the Z of the element's own point, chosen as in GetInsetPt,
            // so the element must then have a point or curve location. With a parent, returns the
            // lower of its Start and End Z; for example, 12 and 9 give 9. The result is in Revit
            // feet.
            XYZ inPlacePt = null;
            if (IsInPlaceModel(element))
            {
                GetInPlaceModelInsertPoint(element, ref inPlacePt);
            }
            if (this.parent == null)
            {
                XYZ originPt = null;
                Location location = element.Location;
                if (location is LocationPoint)
                {
                    if (inPlacePt != null)
                    {
                        originPt = inPlacePt;
                    }
                    else
                    {
                        originPt = (location as LocationPoint).Point;
                    }
                }
                else if (location is LocationCurve)
                {
                    XYZ start = (location as LocationCurve).Curve.GetEndPoint(0);
                    XYZ end = (location as LocationCurve).Curve.GetEndPoint(1);
                    originPt = start.Z > end.Z ? end : start;
                }
                return originPt.Z;
            }
            return Math.Min(this.parent.Start.Z, this.parent.End.Z);
        }
    }
}
