/*
 * Static helpers for exporting Revit elements. They convert internal feet values to millimetres or
 * metres, turn parameter values into text, compare the directions of curves and vectors, find
 * crossings and nearby end points of MEP curves, and read a grid type's end flags. The name
 * lookups send every value they find through OutputPara, so a missing value comes back as an empty
 * string rather than null. The angle helpers fold angles into the range 0 to π/2, and both
 * IsParallel overloads build on that folding. The only shared state is a static comparer used when
 * collecting family instances into a set.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
namespace RevitExport.FENSALIX
{
    public class ExportUtils
    {
        /// <summary>
        /// Shared by every set built in Convert2FamiyInstaceSet, so FamilyInstanceComparer decides
        /// which instances count as duplicates, not HashSet's default equality.
        /// </summary>
        private static FamilyInstanceComparer insComparer = new FamilyInstanceComparer();
        /// <summary>
        /// Feet-to-metre factor; MMSCALE below is the feet-to-millimetre factor, 1000 times larger.
        /// </summary>
        public const double MSCALE = 0.3048;
        public const double MMSCALE = 304.8;

        public static double FeetConvert2Meter(double argu)
        {
            // Feet to metres: 1 gives 304.8 / 1000 = 0.3048 m.
            return argu * MMSCALE / 1000;
        }

        /// <summary>
        /// Uses an inclusive absolute tolerance of 1e-6: 1.0 and 1.000001 compare equal, while 1.0
        /// and 1.0000011 do not.
        /// </summary>
        public static bool IsAlmostEqual(double x, double y)
        {
            if (Math.Abs(x - y) <= Math.Pow(10, -6))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string for a null parameter, a null value or an unknown storage type,
        /// so callers never receive null.
        /// </summary>
        public static string OutputPara(Parameter para)
        {
            if (para == null)
            {
                return "";
            }
            string strParameter = "";

            switch (para.StorageType)
            {
                case StorageType.Double:
                    // Internal feet are scaled to millimetres: a stored 2.5 gives "762".
                    double argu = para.AsDouble() * MMSCALE;
                    strParameter = argu.ToString();
                    break;
                case StorageType.Integer:
                    // Integers (flags, counts, enumerated values) are written as they are.
                    strParameter = para.AsInteger().ToString();
                    break;
                case StorageType.String:
                    strParameter = para.AsString();
                    break;
                case StorageType.ElementId:
                    // For an element reference, the displayed value text is used rather than the
                    // numeric id.
                    strParameter = para.AsValueString();
                    break;
                default:
                    strParameter = "";
                    break;
            }
            
            // AsString and AsValueString return null when no value is set. Normalising it here
            // keeps the Equals call below from throwing.
            if (strParameter==null)
            {
                strParameter = "";
            }
            // One fixed display text is also mapped to an empty string, so it is exported as no
            // value.
            if (strParameter.Equals("<按类别>")==true)
            {
                strParameter = "";
            }
            
            return strParameter;
        }

        /// <summary>
        /// A null element gives an empty string. If the element lacks the parameter, get_Parameter
        /// returns null, and the overload above turns that into an empty string as well.
        /// </summary>
        public static string OutputPara(Element element, BuiltInParameter inPara)
        {

            string calResult = "";
            if (element == null)
            {
                return calResult;
            }

            Parameter curPara = element.get_Parameter(inPara);
            calResult = OutputPara(curPara);

            return calResult;
        }

        /// <summary>
        /// Keeps only elements that are FamilyInstance and skips the rest. Instances that
        /// insComparer judges equal appear once.
        /// </summary>
        public static HashSet<FamilyInstance> Convert2FamiyInstaceSet(IList<Element> elements)
        {
            HashSet<FamilyInstance> familyInstanceSet = new HashSet<FamilyInstance>(insComparer);
            foreach (Element element in elements)
            {
                if (element is FamilyInstance)
                {
                    familyInstanceSet.Add(element as FamilyInstance);
                }
            }

            return familyInstanceSet;

        }

        /// <summary>
        /// Appends each item of listIns to setIns, which must already exist. A null list leaves the
        /// set untouched, and HashSet.Add ignores items already present.
        /// </summary>
        public static void ConvertList2Set<T>(IList<T> listIns,ref HashSet<T> setIns)
        {
            if (listIns==null)
            {
                return;
            }

            foreach (T ins in listIns)
            {
                setIns.Add(ins);
            }

        }

        //cal angle
        public static double CalLineAngle(Curve left,Curve right)
        {
            // Straight lines through each curve's end points are used, so an arc is compared by
            // its chord direction.
            Line leftLine = Line.CreateBound(left.GetEndPoint(0), left.GetEndPoint(1));
            Line rightLine =Line.CreateBound(right.GetEndPoint(0), right.GetEndPoint(1));
            double cur = leftLine.Direction.AngleTo(rightLine.Direction);
            // AngleTo gives 0 to π; folding keeps the result in 0 to π/2 so opposite directions
            // count as the same: 120° becomes 60°, and 180° becomes 0.
            if (cur>Math.PI/2)
            {
                cur = Math.PI - cur;
            }
            return cur;
        }

        /// <summary>
        /// 判断向量与直线是否平行
        /// </summary>
        /// <param name="left"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static bool IsParallel(Autodesk.Revit.DB.XYZ left,
            Line line, double tolerance = 5)
        {
            // Because CalLineAngle folds the angle, a vector pointing opposite to the line still
            // counts as parallel.
            double angle = CalLineAngle(left, line.Direction);
            // The limit is a fixed 5° (about 0.0873 rad), compared strictly.
            if (angle < 5.0 * Math.PI / 180)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断两个向量是否平行
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool IsParallel(Autodesk.Revit.DB.XYZ left,
            Autodesk.Revit.DB.XYZ right, double tolerance = 5)
        {
            // Same folded-angle test as the Line overload: (1,0,0) and (-1,0,0) give angle 0 and
            // are parallel; a 4° gap passes, a 6° gap does not.
            double angle = CalLineAngle(left, right);
            if (angle < 5.0 * Math.PI / 180)
            {
                return true;
            }
            return false;
        }
        //cal angle
        public static double CalLineAngle(Autodesk.Revit.DB.XYZ left, Autodesk.Revit.DB.XYZ right)
        {

            double cur = left.AngleTo(right);
            if (cur > Math.PI / 2)
            {
                cur = Math.PI - cur;
            }
            return cur;
        }

        /// <summary>
        /// Returns where the two curves' centre lines would cross if extended, or null for a null
        /// input or when there is no crossing. Both Location values must be LocationCurve, or the
        /// casts throw.
        /// </summary>
        public static XYZ GetLineCrossPoint(MEPCurve left, MEPCurve right)
        {
            if (left == null || right == null)
            {
                return null;
            }

            Curve leftLine = ((LocationCurve)left.Location).Curve;
            Curve rightLine = ((LocationCurve)right.Location).Curve;

            Line line1 = Line.CreateBound(leftLine.GetEndPoint(0), leftLine.GetEndPoint(1));
            Line line2 = Line.CreateBound(rightLine.GetEndPoint(0), rightLine.GetEndPoint(1));
            // Unbounding lets the crossing lie beyond either segment, so two pipes that stop short
            // of a corner still give the corner point. Parallel or skew lines give no result and
            // lead to null.
            line1.MakeUnbound();
            line2.MakeUnbound();

            IntersectionResultArray resultArray = new IntersectionResultArray();
            line1.Intersect(line2, out resultArray);
            if (resultArray == null)
            {
                return null;
            }
            if (resultArray.Size < 1)
            {
                return null;
            }

            // Only the first intersection is used.
            IntersectionResult result = resultArray.get_Item(0);
            return result.XYZPoint;

        }

        /// <summary>
        ///  根据参数的名字，得到参数的值，精确匹配
        /// </summary>
        /// <param name="element"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static string GetParameterValueByName(Element element, string strName)
        {
            string calResult = "";
            if (element == null)
            {
                return calResult;
            }
            // Searches the instance's own parameters first, with an exact, case-sensitive name
            // match. The first match wins, and its value comes from OutputPara.
            foreach (Parameter para in element.Parameters)
            {
                if (para.Definition.Name.Equals(strName))
                {
                    calResult = OutputPara(para);
                    return calResult;
                }
            }

            // Falls back to the element's type: ELEM_TYPE_PARAM holds the type's id, and that
            // type's parameters are searched the same way. An instance value therefore hides a
            // type value of the same name.
            Document doc = element.Document;
            Parameter curPara = element.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
            // The element may lack a type parameter; curPara is checked for null here.
            if (curPara != null && curPara.StorageType==StorageType.ElementId)
            {
                ElementId curId = curPara.AsElementId();
                Element curEle = doc.GetElement(curId);
                if (curEle == null)
                {
                    return calResult;
                }
                foreach (Parameter para in curEle.Parameters)
                {
                    if (para.Definition.Name.Equals(strName))
                    {
                        calResult = OutputPara(para);
                        return calResult;
                    }
                }
            }
            

            // Returns an empty string when neither the instance nor its type has a parameter with
            // that name.
            return calResult;
        }

        /// <summary>
        /// 根据参数的名字，得到参数的值，模糊匹配
        /// </summary>
        /// <param name="element"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static string GetParameterValueByContainsName(Element element, string strName)
        {
            string calResult = "";
            if (element == null)
            {
                return calResult;
            }
            // Substring match: searching "Width" returns whichever of "Width 1" or "Total Width"
            // Revit enumerates first, and an empty strName matches the first parameter.
            foreach (Parameter para in element.Parameters)
            {
                if (para.Definition.Name.Contains(strName))
                {
                    calResult = OutputPara(para);
                    return calResult;
                }
            }

            // Same type fallback as GetParameterValueByName, using the substring rule.
            Document doc = element.Document;
            Parameter curPara = element.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
            if (curPara != null && curPara.StorageType == StorageType.ElementId)
            {
                ElementId curId = curPara.AsElementId();
                Element curEle = doc.GetElement(curId);
                if (curEle == null)
                {
                    return calResult;
                }
                foreach (Parameter para in curEle.Parameters)
                {
                    if (para.Definition.Name.Contains(strName))
                    {
                        calResult = OutputPara(para);
                        return calResult;
                    }
                }
            }

            return calResult;
        }

        /// <summary>
        /// Returns the cosine of the segment's angle to the horizontal. For (0,0,0) and (3,0,4),
        /// the upper end is (3,0,4) and the direction is (0.6,0,0.8). The foot point is (3,0,0) and
        /// the horizontal direction is (1,0,0), so the result is 0.6.
        /// </summary>
        public static double GetLineAngleCos(XYZ ptSt,XYZ ptEnd)
        {
            // Ends whose heights differ by less than 0.001 count as horizontal and give 1 before
            // any normalising.
            if (Math.Abs(ptSt.Z-ptEnd.Z)<Math.Pow(10,-3))
            {
                return 1;
            }
            if (ptSt.IsAlmostEqualTo(ptEnd))
            {
                return 0;
            }
            // Ordering the ends by height places the foot point directly under the upper end, at
            // the lower end's height.
            XYZ ptStNew = ptSt.Z > ptEnd.Z ? ptSt : ptEnd;
            XYZ ptEndNew = ptSt.Z > ptEnd.Z ? ptEnd : ptSt;
            XYZ dirVec = (ptStNew - ptEndNew).Normalize();
            XYZ ptBottom = new XYZ(ptStNew.X, ptStNew.Y, ptEndNew.Z);
            XYZ dirBottom = (ptBottom - ptEndNew).Normalize();
            return dirVec.DotProduct(dirBottom);
        }

        /// <summary>
        /// Returns the lower end point by default and the higher one when bBottom is false. With
        /// equal heights, the start is taken as low and the end as high.
        /// </summary>
        public static Autodesk.Revit.DB.XYZ GetPointBottom(Autodesk.Revit.DB.Curve curve,bool
            bBottom=true)
        {
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            XYZ high = start.Z > end.Z ? start : end;
            XYZ low = start.Z > end.Z ? end : start;
            if (bBottom == true)
            {
                return low;
            }
            return high;
        }

        /// <summary>
        /// Picks whichever end of the location curve is nearer insertPt; on a tie, the end at index
        /// 1 is returned.
        /// </summary>
        public static Autodesk.Revit.DB.XYZ GetNearEndPoint(MEPCurve mepCurve,
            Autodesk.Revit.DB.XYZ insertPt)
        {
            Curve curve = ((LocationCurve)mepCurve.Location).Curve;
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            if (start.DistanceTo(insertPt) < end.DistanceTo(insertPt))
            {
                return start;
            }
            else
            {
                return end;
            }
        }

        /// <summary>
        /// Reads two integer flags from the grid's type, each set when it equals 1. Left only gives
        /// NGFC2LEFTUP, right only gives NGFC2RIGHTDOWN, both give NGFC2BOTH and neither gives
        /// NGFC2UNDEFINED.
        /// </summary>
        public static NGfc2AxisNoPosEnum GetGridNoPos(Grid grid)
        {
            GridType type = (GridType)(grid.Document.GetElement(grid.GetTypeId()));
            NGfc2AxisNoPosEnum gridNoPos = NGfc2AxisNoPosEnum.NGFC2BOTH;
            bool bEnd0 = (type.get_Parameter(BuiltInParameter.SPLINE_GRID_USE_LEFT).AsInteger() == 1);
            bool bEnd1 = (type.get_Parameter(BuiltInParameter.SPLINE_GRID_USE_RIGHT).AsInteger() == 1);

            if (bEnd0 && bEnd1)
                gridNoPos = NGfc2AxisNoPosEnum.NGFC2BOTH;
            else if (bEnd0)
                gridNoPos = NGfc2AxisNoPosEnum.NGFC2LEFTUP;
            else if (bEnd1)
                gridNoPos = NGfc2AxisNoPosEnum.NGFC2RIGHTDOWN;
            else
                gridNoPos = NGfc2AxisNoPosEnum.NGFC2UNDEFINED;

            return gridNoPos;
        }
    }

}
