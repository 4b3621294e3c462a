/*
 * Turns Revit grids with straight curves into two-point auxiliary axis entities for the GFC
 * writer. GfcTwoPointAssitAxisComparer treats axes with equal names as the same.
 * GfcTwoPointAssitAxisEdo2ElementMap uses that comparer in a static cache, so each distinct name
 * is written once and later requests get the stored index. GfcTwoPointAssitAxisExporter builds the
 * entity, writes the 2D line shape from the grid endpoints and links the axis to the first floor.
 * ClearEdoMap empties the cache between exports.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    class GfcTwoPointAssitAxisComparer : IEqualityComparer<NGfc2TwoPointAssitAxis>
    {
        public bool Equals(NGfc2TwoPointAssitAxis left, NGfc2TwoPointAssitAxis right)
        {
            if (left.getName() == right.getName()) return true;
            return false;
        }

        /// <summary>
        /// A constant hash puts every axis in one bucket, so the name comparison in Equals alone
        /// decides a match.
        /// </summary>
        public int GetHashCode(NGfc2TwoPointAssitAxis obj)
        {
            return -1;
        }
    }

    class GfcTwoPointAssitAxisEdo2ElementMap
    {
        private static GfcTwoPointAssitAxisComparer gfcTwoPointAssitAxisComparer = new GfcTwoPointAssitAxisComparer();
        private static Dictionary<NGfc2TwoPointAssitAxis, int> dicTwoPointAssitAxisComparer2Index = 
            new Dictionary<NGfc2TwoPointAssitAxis, int>(gfcTwoPointAssitAxisComparer);

        /// <summary>
        /// Returns -1 for entities of another type. Otherwise the first entity written under a name
        /// is cached, and its index is returned on later calls.
        /// </summary>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2TwoPointAssitAxis)) return -1;

            NGfc2TwoPointAssitAxis curEntity = entity as NGfc2TwoPointAssitAxis;

            if (dicTwoPointAssitAxisComparer2Index.ContainsKey(curEntity))
            {
                return dicTwoPointAssitAxisComparer2Index[curEntity];
            }
            else
            {
                int index = RevitWriter.WriteEntity(curEntity);
                dicTwoPointAssitAxisComparer2Index.Add(curEntity, index);
                return index;
            }
        }

        public static void Clear()
        {
            dicTwoPointAssitAxisComparer2Index.Clear();
        }
    }

    public class GfcTwoPointAssitAxisExporter : GfcAssitAxisExporter
    {
        public GfcTwoPointAssitAxisExporter()
        {
        }

        protected override NGfc2Entity createEntity(Element element)
        {
            // Exact type check: subclasses of Grid yield null, and so do grids whose curve is not
            // a Line.
            if(element.GetType() != typeof(Grid)) return null;

            Grid curGrid = element as Grid;

            if (!(curGrid.Curve is Line)) return null;

            Curve curCurve = curGrid.Curve;

            XYZ startP = curCurve.GetEndPoint(0);
            XYZ endP = curCurve.GetEndPoint(1);

            NGfc2TwoPointAssitAxis assitAxis = new NGfc2TwoPointAssitAxis();

            assitAxis.setName(RevitWriter.WriteString("Secondary Axis"));


            // The axis number is the element name, and the label placement comes from the base
            // class's GetGridNoPos.
            assitAxis.setAxisNo(RevitWriter.WriteString(element.Name));

            assitAxis.setAxisNoPos(GetGridNoPos(curGrid));

            return assitAxis;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcTwoPointAssitAxisEdo2ElementMap.FindEdoElement(entity);
        }

        protected override int exportEdo(Element element, NGfc2Entity entity)
        {
            if (element == null)
                return -1;

            // Writes the entity, aggregates it under the first floor and keeps its id in edoIndex
            // for the base exporter.
            int floorID = NGFCFloorManager.GetFirstFloorID();
            int edoEntityId = RevitWriter.WriteEntity(entity);

            NGfc2RelAggregates relAggregates = new NGfc2RelAggregates();
            relAggregates.setRelatingObject(floorID);
            relAggregates.addRelatedObjects(edoEntityId);

            RevitWriter.WriteEntity(relAggregates);
            edoIndex = edoEntityId;
            return edoEntityId;
        }

        protected override int exportShape(Element element)
        {
            if (element == null) return -1;
            if (!(element is Grid)) return -1;

            Grid curGrid = element as Grid;

            Curve curCurve = curGrid.Curve;

            // The grid's two endpoints become the 2D line, placed in the coordinate system from
            // RevitWriter.GetCoordinate3d.
            XYZ startPoint = curCurve.GetEndPoint(0);
            XYZ endPoint = curCurve.GetEndPoint(1);

            NGfc2LineShape2d lineShape = new NGfc2LineShape2d();
            lineShape.setLine(RevitWriter.WriteLine2d(startPoint, endPoint));
            lineShape.setLocalCoordinate(RevitWriter.GetCoordinate3d());

            lineShape.setLine(RevitWriter.WriteLine2d(startPoint, endPoint));

            return RevitWriter.WriteEntity(lineShape);
        }

        public override void ClearEdoMap()
        {
            GfcTwoPointAssitAxisEdo2ElementMap.Clear();
        }
    }
}
