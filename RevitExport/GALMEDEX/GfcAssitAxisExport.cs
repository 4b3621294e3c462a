/*
 * Turns Revit grids whose curve is an arc into three-point arc auxiliary axis entities for the GFC
 * writer. GfcThreePointArcAssitAxisExporter builds the entity from the grid's start point, end
 * point and midpoint. It also writes the arc shape and links the axis to the first floor.
 * GfcThreePointArcAssitAxisEdo2ElementMap keeps a static cache, so an axis entity equal to one
 * already written reuses the first index. The cache is shared by every exporter instance until
 * ClearEdoMap empties it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCModel;
using Autodesk.Revit.DB.Structure;

namespace RevitExport.GALMEDEX
{
    class GfcThreePointArcAssitAxisEdo2ElementMap
    {
        /// <summary>
        /// The dictionary is built with this comparer instead of reference equality, so two
        /// separately built entities can resolve to one written index.
        /// </summary>
        private static GfcThreePointArcAssitAxisComparer gfcThreePointArcAssitAxisComparer = new GfcThreePointArcAssitAxisComparer();

        private static Dictionary<NGfc2ThreePointArcAssitAxis, int> dicThreePointArcAssitAxisComparer2Index 
            = new Dictionary<NGfc2ThreePointArcAssitAxis, int>(gfcThreePointArcAssitAxisComparer);

        /// <summary>
        /// Returns -1 for any entity that is not a three-point arc axis. Otherwise it looks the
        /// entity up; on a miss it writes it with RevitWriter and records the returned index, so a
        /// later equal entity gets that index without a second write.
        /// </summary>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2ThreePointArcAssitAxis)) return -1;

            NGfc2ThreePointArcAssitAxis curEntity = entity as NGfc2ThreePointArcAssitAxis;

            if (dicThreePointArcAssitAxisComparer2Index.ContainsKey(curEntity))
            {
                return dicThreePointArcAssitAxisComparer2Index[curEntity];
            }
            else
            {
                int index = RevitWriter.WriteEntity(curEntity);
                dicThreePointArcAssitAxisComparer2Index.Add(curEntity, index);
                return index;
            }
        }

        public static void Clear()
        {
            dicThreePointArcAssitAxisComparer2Index.Clear();
        }
    }

    public class GfcThreePointArcAssitAxisExporter : GfcAssitAxisExporter
    {
        public GfcThreePointArcAssitAxisExporter()
        {

        }

        protected override NGfc2Entity createEntity(Autodesk.Revit.DB.Element element)
        {
            // Compares the exact runtime type, so only plain Grid elements pass. Null is returned
            // for anything else and for grids whose curve is not an Arc.
            if (element.GetType() != typeof(Grid)) return null;
            Grid curGrid = element as Grid;

            Curve curCurve = curGrid.Curve;
            if (!(curCurve is Arc)) return null;

            NGfc2ThreePointArcAssitAxis assitAxis = new NGfc2ThreePointArcAssitAxis();

            assitAxis.setName(RevitWriter.WriteString("Secondary Axis"));

            // GetArc3Pts returns start, end and mid in that order, so reference points 1, 2 and 3
            // are the start, end and midpoint.
            IList<XYZ> xyzs = GetArc3Pts(curCurve as Arc);
            assitAxis.setRefPoint1(RevitWriter.WritePoint2d(xyzs[0]));
            assitAxis.setRefPoint2(RevitWriter.WritePoint2d(xyzs[1]));
            assitAxis.setRefPoint3(RevitWriter.WritePoint2d(xyzs[2]));

            assitAxis.setAxisNo(RevitWriter.WriteString(element.Name));

            assitAxis.setAxisNoPos(GetGridNoPos(curGrid));

            return assitAxis;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcThreePointArcAssitAxisEdo2ElementMap.FindEdoElement(entity);
        }

        protected override int exportEdo(Autodesk.Revit.DB.Element element, NGfc2Entity entity)
        {
            if (element == null)
                return -1;

            // The written axis is attached to the first floor through an aggregation relation, and
            // its id is kept in the base exporter's edoIndex.
            int floorID = NGFCFloorManager.GetFirstFloorID();
            int edoEntityId = RevitWriter.WriteEntity(entity);

            NGfc2RelAggregates relAggregates = new NGfc2RelAggregates();
            relAggregates.setRelatingObject(floorID);
            relAggregates.addRelatedObjects(edoEntityId);

            RevitWriter.WriteEntity(relAggregates);
            edoIndex = edoEntityId;
            return edoEntityId;
        }

        protected override int exportShape(Autodesk.Revit.DB.Element element)
        {
            if (element == null) return -1;
            if (!(element is Grid)) return -1;

            Grid curGrid = element as Grid;

            Curve curve = curGrid.Curve;

            NGfc2LineShape2d lineShape = new NGfc2LineShape2d();
            // The grid curve is written as a 2D arc and placed in the coordinate system from
            // RevitWriter.GetCoordinate3d.
            lineShape.setLine(RevitWriter.WriteArc2d(curve as Arc));
            lineShape.setLocalCoordinate(RevitWriter.GetCoordinate3d());

            return RevitWriter.WriteEntity(lineShape);
        }

        public IList<XYZ> GetArc3Pts(Arc arc)
        {
            XYZ startP = arc.GetEndPoint(0);
            double ds = arc.GetEndParameter(0);

            XYZ endP = arc.GetEndPoint(1);
            double de = arc.GetEndParameter(1);

            // Takes the midpoint of the raw parameter range and evaluates it unnormalized (the
            // false argument). For example, ds 0 and de π/2 give π/4, the point halfway along a
            // circular arc.
            double dm = (ds + de) / 2;

            var midP = arc.Evaluate(dm, false);

            var val = new List<XYZ>();
            val.Add(startP);
            val.Add(endP);
            val.Add(midP);

            return val;
        }

        public override void ClearEdoMap()
        {
            // Empties the static cache, so the next export writes every axis entity afresh.
            GfcThreePointArcAssitAxisEdo2ElementMap.Clear();
        }


    }
}
