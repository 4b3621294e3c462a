/*
 * Static helpers the exporters share for reading Revit parameters as text, filtering and
 * converting element collections, and measuring line geometry. Parameter values pass through
 * OutputPara, which turns lengths into whole millimetres and empty or placeholder values into an
 * empty string. The name-based lookups search an element's own parameters first and then those of
 * its type. The geometry helpers work on straight lines between curve end points and fold angles
 * into the range 0 to π/2, so the direction along a line does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Revit2GFCModel;

namespace RevitExport.GALMEDEX
{
    internal class RevitPublicFun
    {
        /// <summary>
        /// Decides which family instances count as duplicates in Convert2FamiyInstaceSet; its rule
        /// lives in FamilyInstaceComparer.
        /// </summary>
        private static FamilyInstaceComparer insComparer = new FamilyInstaceComparer();

        //******Convert Unit
        public static double FeetConvert2Meter(double argu)
        {
            // Multiplies by ProjectSetting.LinearScale, the same factor the writer uses for plan
            // coordinates, and then divides by 1000.
            return argu * ProjectSetting.LinearScale / 1000;
        }

        /// <summary>
        /// Compare two doubles with a tolerance of 1e-6
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool IsAlmostEqual(double x, double y)
        {
            // The test is inclusive: a difference of exactly 1e-6 still counts as equal.
            if (Math.Abs(x - y) <= Math.Pow(10, -6))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Print Parameters,should print all standard parameters and shared parameters.
        /// </summary>
        /// <param name="para">The parameter that will be printed</param>
        /// <returns>print parameter</returns>
        public static string OutputPara(Parameter para)
        {
            if (para == null)
            {
                return "";
            }

            string sValue = "";
            switch (para.StorageType)
            {
                // Lengths are converted to millimetres and rounded to an integer, so 24.6 mm
                // becomes "25" and any fraction of a millimetre is lost.
                case StorageType.Double:
                    sValue = ((int)Math.Round(RevitGeometryUtil.UnitConverter.CovertFromAPI(para.AsDouble(),
                        DisplayUnitType.DUT_MILLIMETERS))).ToString();
                    break;
                case StorageType.Integer:
                    // Integer parameters are flags, counts and the like, not lengths, so they are
                    // written as they are.
                    sValue = para.AsInteger().ToString();
                    break;
                case StorageType.String:
                    sValue = para.AsString();
                    break;
                // ElementId values are returned as their display text rather than as the id
                // number.
                case StorageType.ElementId:
                    sValue = para.AsValueString();
                    break;
                case StorageType.None:
                    sValue = "";
                    break;
            }

            // String and ElementId values can come back null. They become empty, as does the
            // "<按类别>" display value, so callers only need to test for an empty string.
            if (sValue == null)
                sValue = "";
            if (sValue.Equals("<按类别>"))
                sValue = "";
            return sValue;
        }

        /// <summary>
        /// Print Parameter by built-in parameter
        /// </summary>
        /// <param name="element"></param>
        /// <param name="inPara"></param>
        /// <returns></returns>
        public static string OutputPara(Element element, BuiltInParameter inPara)
        {
            string sValue = "";
            if (element == null)
            {
                return sValue;
            }

            // get_Parameter gives null when the element lacks this parameter, and
            // OutputPara(Parameter) turns that into an empty string.
            sValue = OutputPara(element.get_Parameter(inPara));
            return sValue;
        }

        /// <summary>
        /// Convert IList<Element>elements to List<FamilyInstace>
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static List<FamilyInstance> Convert2FamiyInstace(IList<Element> elements)
        {
            List<FamilyInstance> listFam = new List<FamilyInstance>();
            foreach (Element ele in elements)
            {
                // Elements that are not family instances are dropped, and the remaining ones keep
                // their order.
                if (ele is FamilyInstance)
                {
                    listFam.Add(ele as FamilyInstance);
                }
            }

            return listFam;
        }

        /// <summary>
        /// Convert IList<Element>elements to HashSet<FamilyInstace>
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static HashSet<FamilyInstance> Convert2FamiyInstaceSet(IList<Element> elements)
        {
            // Instances that insComparer treats as equal are kept once, as the first one seen.
            HashSet<FamilyInstance> listFam = new HashSet<FamilyInstance>(insComparer);
            foreach (Element ele in elements)
            {
                if (ele is FamilyInstance)
                {
                    listFam.Add(ele as FamilyInstance);
                }
            }

            return listFam;
        }

        /// <summary>
        /// Copies items in the set's enumeration order, which for a HashSet is not the order in
        /// which they were added.
        /// </summary>
        public static IList<T> ConvertSet2List<T>(ISet<T> elements)
        {
            IList<T> listIns = new List<T>();
            foreach (T ins in elements)
            {
                listIns.Add(ins);
            }

            return listIns;
        }

        /// <summary>
        /// Pipe Curve Start Point And End Point
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        public static void GetMEPCurvePt(MEPCurve curve, ref XYZ ptStart, ref XYZ ptEnd)
        {
            // A null curve returns with ptStart and ptEnd untouched. Otherwise both are replaced
            // by the curve's end points, so the default XYZ objects created below are overwritten.
            if (curve == null)
            {
                return;
            }

            if (ptStart == null)
            {
                ptStart = new XYZ();
            }

            if (ptEnd == null)
            {
                ptEnd = new XYZ();
            }

            LocationCurve locCurve = curve.Location as LocationCurve;
            ptStart = locCurve.Curve.GetEndPoint(0);
            ptEnd = locCurve.Curve.GetEndPoint(1);
        }

        /// <summary>
        /// convert IList<T> objects to ISet<T>
        /// </summary>
        /// <param name="listIns"></param>
        /// <param name="setIns"></param>
        public static void ConvertList2Set<T>(IList<T> listIns, ref HashSet<T> setIns)
        {
            // A null list is ignored, but setIns must already exist. Duplicates are dropped by the
            // set's own comparer.
            if (listIns == null)
            {
                return;
            }

            foreach (T ele in listIns)
            {
                setIns.Add(ele);
            }
        }

        public static double CalLineAngle(Autodesk.Revit.DB.Curve left, Autodesk.Revit.DB.Curve right)
        {
            // Rebuilding bound lines from the end points treats an arc as its chord.
            Autodesk.Revit.DB.Line lineLeft = Autodesk.Revit.DB.Line.CreateBound(left.GetEndPoint(0), left.GetEndPoint(1));
            Autodesk.Revit.DB.Line lineRight = Autodesk.Revit.DB.Line.CreateBound(right.GetEndPoint(0),
                right.GetEndPoint(1));
            double angle = lineLeft.Direction.AngleTo(lineRight.Direction);
            // Folding makes the result independent of line direction: lines at 120° report 60°,
            // and every result lies between 0 and π/2.
            if (angle > Math.PI / 2)
            {
                angle = Math.PI - angle;
            }

            return angle;
        }

        public static bool IsParallel(XYZ left, Autodesk.Revit.DB.Line line, double tolerance = 5)
        {
            // tolerance is in degrees and the test is strict, so with the default of 5, an angle
            // of 4.9° counts as parallel and exactly 5° does not.
            if (CalLineAngle(left, line.Direction) < Math.PI / 180 * tolerance)
            {
                return true;
            }

            return false;
        }

        public static bool IsParallel(XYZ left, XYZ right, double tolerance = 5)
        {
            if (CalLineAngle(left, right) < Math.PI / 180 * tolerance)
            {
                return true;
            }

            return false;
        }

        public static double CalLineAngle(XYZ left, XYZ right)
        {
            double angle = left.AngleTo(right);
            if (angle > Math.PI / 2)
            {
                angle = Math.PI - angle;
            }

            return angle;
        }

        /// <summary>
        /// For Line1 cross Line2,if CalLineAngle(Line1,Line2)>0,Line1 is higher than Line2
        /// Of all MEPCurve pipes.Get the highest MEPCurve.
        /// </summary>
        /// <param name="mepCurves"></param>
        public static MEPCurve CalMaxAngle(IList<MEPCurve> mepCurves)
        {
            bool bCurveMax = false;
            // Each inner pass overwrites bCurveMax, so the decision for left rests only on its
            // comparison with the last other curve in the list. CalLineAngle is positive for any
            // non-parallel pair, so left is returned when its infinite line crosses that last
            // curve at any angle.
            foreach (MEPCurve left in mepCurves)
            {
                foreach (MEPCurve right in mepCurves)
                {
                    if (left.Id.IntegerValue == right.Id.IntegerValue)
                    {
                        continue;
                    }

                    if (GetLineCrossPoint(left, right) != null)
                    {
                        if (CalLineAngle(Revit2GFCModel.EdoCommonOperation.GetMEPCurve(left),
                                Revit2GFCModel.EdoCommonOperation.GetMEPCurve(right)) > 0)
                        {
                            bCurveMax = true;
                        }
                        else
                        {
                            bCurveMax = false;
                        }
                    }
                    else
                    {
                        bCurveMax = false;
                    }
                }

                if (bCurveMax)
                {
                    return left;
                }
            }

            // Reached when no curve qualifies, including for a single-curve list. An empty list
            // throws ArgumentOutOfRangeException here.
            return mepCurves[0];
        }

        /// <summary>
        /// Cal Line Cross Point
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static XYZ GetLineCrossPoint(MEPCurve left, MEPCurve right)
        {
            if (left == null || right == null)
            {
                return null;
            }

            Autodesk.Revit.DB.Curve crvLeft = (left.Location as LocationCurve).Curve;
            Autodesk.Revit.DB.Curve crvRight = (right.Location as LocationCurve).Curve;
            Autodesk.Revit.DB.Line lineLeft =
                Autodesk.Revit.DB.Line.CreateBound(crvLeft.GetEndPoint(0), crvLeft.GetEndPoint(1));
            Autodesk.Revit.DB.Line lineRight =
                Autodesk.Revit.DB.Line.CreateBound(crvRight.GetEndPoint(0), crvRight.GetEndPoint(1));
            // Unbounding turns both into infinite lines, so segments that meet only when extended
            // still yield a point. Parallel or skew lines yield none, and null is returned.
            lineLeft.MakeUnbound();
            lineRight.MakeUnbound();
            IntersectionResultArray result = new IntersectionResultArray();
            lineLeft.Intersect(lineRight, out result);
            if (result == null)
            {
                return null;
            }

            if (result.Size < 1)
            {
                return null;
            }

            // Only the first intersection point is returned.
            return result[0].XYZPoint;
        }

        /// <summary>
        /// Get Right Parameter Name
        /// </summary>
        /// <param name="element"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static string GetParameterValueByName(Element element, string strName)
        {
            string strValue = "";
            if (element == null)
            {
                return strValue;
            }

            // Uses an exact, case-sensitive name match. The first matching instance parameter
            // wins; only if none matches are the type's parameters searched.
            foreach (Parameter para in element.Parameters)
            {
                if (para.Definition.Name.Equals(strName))
                {
                    return OutputPara(para);
                }
            }

            //For Family Symbol,has to search by FamilyName
            Document doc = element.Document;
            Parameter paraType = element.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
            // Looks the name up on the element's type when the instance has no match, if
            // ELEM_TYPE_PARAM exists and refers to an element.
            if (paraType != null && paraType.StorageType == StorageType.ElementId)
            {
                ElementId paraId = paraType.AsElementId();
                // A type id that does not resolve to an element ends the search with an empty
                // result.
                if (doc.GetElement(paraId) == null)
                {
                    return strValue;
                }
                foreach (Parameter para2 in doc.GetElement(paraId).Parameters)
                {
                    if (para2.Definition.Name.Equals(strName))
                    {
                        return OutputPara(para2);
                    }
                }
            }

            return strValue;
        }

        /// <summary>
        /// Return parameters,which has element parameters Contains Name
        /// </summary>
        /// <param name="element"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        public static string GetParameterValueByContainsName(Element element, string strName)
        {
            string strValue = "";
            if (element == null)
            {
                return strValue;
            }

            // Uses a substring match: the first parameter whose name contains strName wins. A
            // short strName can therefore hit an unrelated parameter, and an empty strName matches
            // the first parameter enumerated.
            foreach (Parameter para in element.Parameters)
            {
                if (para.Definition.Name.Contains(strName))
                {
                    return OutputPara(para);
                }
            }

            //For Family Symbol,has to search by FamilyName
            Document doc = element.Document;
            Parameter paraType = element.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
            if (paraType != null && paraType.StorageType == StorageType.ElementId)
            {
                ElementId paraId = paraType.AsElementId();
                if (doc.GetElement(paraId) == null)
                {
                    return strValue;
                }
                foreach (Parameter para2 in doc.GetElement(paraId).Parameters)
                {
                    if (para2.Definition.Name.Contains(strName))
                    {
                        return OutputPara(para2);
                    }
                }
            }

            return strValue;
        }

        public static string GetPlumbingSystemType(Element element)
        {
            // The tests run in this order and the first substring found wins, so "Domestic Hot
            // Water System" maps to "Domestic Hot WaterSystem". "System" is checked last and
            // catches names that matched nothing earlier. Matching is case-sensitive, and
            // unmatched names give an empty string.
            if (element.Name.Contains("Hydronic Supply"))
            {
                return "Hydronic SupplySystem";
            }
            else if (element.Name.Contains("Hydronic Return"))
            {
                return "Hydronic ReturnSystem";
            }
            else if (element.Name.Contains("Sanitary"))
            {
                return "SanitarySystem";
            }
            else if (element.Name.Contains("Other"))
            {
                return "OtherSystem";
            }
            else if (element.Name.Contains("Domestic Cold Water"))
            {
                return "Domestic Cold WaterSystem";
            }
            else if (element.Name.Contains("Domestic Hot Water"))
            {
                return "Domestic Hot WaterSystem";
            }
            else if (element.Name.Contains("System"))
            {
                return "SystemSystem";
            }

            return "";
        }

        public static double GetLineAngleCos(XYZ ptSt, XYZ ptEnd)
        {
            // End points whose heights differ by less than 1e-3 count as level and get 1, the
            // cosine of a zero slope.
            if (Math.Abs(ptSt.Z - ptEnd.Z) < Math.Pow(10, -3))
            {
                return 1.0;
            }

            if (ptSt.IsAlmostEqualTo(ptEnd))
            {
                return 0.0;
            }

            //The Endpoint Of The Largest
            XYZ ptMax = ptSt.Z > ptEnd.Z ? ptSt : ptEnd;

            //The Starting Point Of The Minimum
            XYZ ptMin = ptSt.Z > ptEnd.Z ? ptEnd : ptSt;

            //Vector Of End Head And The Shortest Start
            XYZ pipeVectorZ = (ptMax - ptMin).Normalize();

            //By Derived From The End Of The Start Of Lower Palladium
            XYZ pipeVectorXy = (new XYZ(ptMax.X, ptMax.Y, ptMin.Z) - ptMin).Normalize();

            // The dot product of the unit vector from the lower to the higher end and the unit
            // vector of its horizontal projection is the cosine of the slope. From (0,0,0) to
            // (3,0,4), the vectors are (0.6,0,0.8) and (1,0,0), giving 0.6.
            return pipeVectorZ.DotProduct(pipeVectorXy);
        }

        /// <summary>
        /// Get pipeCurve Bottom,Bottom pick up the smaller z coordinate pipeCurve port coordinate, or coordinate is large
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="bBottom"></param>
        /// <returns></returns>
        public static XYZ GetPointBottom(Autodesk.Revit.DB.Curve curve, bool bBottom = true)
        {
            // When both ends share a height, the first end point counts as the bottom and the
            // second as the top.
            XYZ pt1 = curve.GetEndPoint(0);
            XYZ pt2 = curve.GetEndPoint(1);

            //The Endpoint Of The Largest
            XYZ ptMax = pt1.Z > pt2.Z ? pt1 : pt2;

            //By Derived From The End Of The Start Of Lower Palladium
            XYZ ptMin = pt1.Z > pt2.Z ? pt2 : pt1;

            if (bBottom)
            {
                return ptMin;
            }

            return ptMax;
        }

        public static ElectricLineType GetElectricLineType(Element element)
        {
            ElectricLineType type = ElectricLineType.Tubing;
            if (element == null)
            {
                return type;
            }

            // Cable tray elements become WireCasing when their name contains "Trunking" and Cable
            // otherwise. Every other element stays Tubing, so the conduit name test does not
            // change the result.
            if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_CableTray)
            {
                if (element.Name.Contains("Trunking"))
                {
                    type = ElectricLineType.WireCasing;
                }
                else
                {
                    type = ElectricLineType.Cable;
                }
            }
            else if (element.Name.Contains("Conduit"))
            {
                type = ElectricLineType.Tubing;
            }

            return type;
        }

        public static ElectricLineType GetElectricLineType(Revit2GFCModel.RevitData curData,
            Element element)
        {
            ElectricLineType type = ElectricLineType.Tubing;
            // A non-empty sub type decides on its own by exact match, and unknown values give
            // Other. Only a null or empty sub type falls back to the category and name rules
            // above.
            string gldType = GfcEntityExporter.GetSubNormerixType(curData, element);
            if (!String.IsNullOrEmpty(gldType))
            {
                if (gldType.CompareTo("Electric Wire") == 0 || gldType.CompareTo("Electric Cable") == 0)
                {
                    type = ElectricLineType.Wire;
                }
                else if (gldType.CompareTo("Conduits") == 0)
                {
                    type = ElectricLineType.Tubing;
                }
                else if (gldType.CompareTo("Cable Tray") == 0)
                {
                    type = ElectricLineType.Cable;
                }
                else if (gldType.CompareTo("Trunking") == 0)
                {
                    type = ElectricLineType.WireCasing;
                }
                else
                {
                    type = ElectricLineType.Other;
                }
            }
            else
            {
                type = GetElectricLineType(element);
            }

            return type;
        }


        public static Autodesk.Revit.DB.XYZ GetNearEndPoint(MEPCurve mepCurve, Autodesk.Revit.DB.XYZ insertPt)
        {
            Autodesk.Revit.DB.Curve crv = (mepCurve.Location as LocationCurve).Curve;
            XYZ startPt = crv.GetEndPoint(0);
            XYZ endPt = crv.GetEndPoint(1);
            // On equal distances, the curve's second end point is returned.
            if (startPt.DistanceTo(insertPt) < endPt.DistanceTo(insertPt))
            {
                return startPt;
            }

            return endPt;
        }
    }
}
