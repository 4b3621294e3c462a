/*
 * Derives the cross-section of a door, window or wall opening as a PolySection: a rectangle, a
 * circle or a general polygon in a local 2D frame. GetPossibleSectionInfo calls GetSectionInfo
 * and, if that throws, builds a rectangle from width and height parameters instead. GetSectionInfo
 * opens the family for editing and selects the matching type inside a transaction that is never
 * committed. It then takes the boundary curves of the largest opening or of the first void
 * extrusion, builds a transform from the host wall (using GetWindowPlaceDir), and passes the
 * curves to ConstructProfile. ConstructProfile tessellates them into UV loops with the bottom
 * centre at the origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using NORMERIXRevitAPI;
using RevitGeometryUtil;
using Revit2GFCCore;
using Revit2GFCModel;

namespace Revit2GFCOperation
{
    public class OpeningOperation
    {
        /// <summary>
        /// 获取门窗外放方向
        /// </summary>
        /// <param name="instance">门窗</param>
        /// <returns>true代表朝那个方向,false代表FacingFlip</returns>
        public static bool GetWindowPlaceDir(FamilyInstance instance)
        {
            // Returns true when the host is not a wall or has no curve, and also when the rotation
            // is at least as close to the end-to-start direction as to the start-to-end one.
            bool setResult = false;
            // 首先拿到host
            Wall wall = instance.Host as Wall;
            if (wall == null) return true;
            Curve wallCurve = (wall.Location as LocationCurve).Curve;
            if (null == wallCurve)
            {
                return true;
            }
            double rotation = 0;
            try
            {
                // If Location is not a LocationPoint, the cast gives null, the exception is
                // swallowed, and rotation stays 0.
                rotation = (instance.Location as LocationPoint).Rotation;
            }
            catch (Exception)
            {

            }
            // Shifts rotations above pi into -pi..pi, the range of the signed angles below. For
            // example, 3pi/2 becomes -pi/2.
            if (rotation > Math.PI) rotation = rotation - 2 * Math.PI;
            // p1 runs from the wall's start to its end and p2 the other way, so they are opposite
            // unit vectors.
            XYZ p1 = (wallCurve.GetEndPoint(1) - wallCurve.GetEndPoint(0)).Normalize();
            XYZ p2 = (wallCurve.GetEndPoint(0) - wallCurve.GetEndPoint(1)).Normalize();
            // Each arg is how far one wall direction's signed angle from the X axis is from the
            // instance rotation, taken round the circle. The smaller arg is the better match.
            double arg1 = Math.Abs(Math.IEEERemainder(Math.Atan2(p1.Y, p1.X) - rotation, 2 * Math.PI));
            double arg2 = Math.Abs(Math.IEEERemainder(Math.Atan2(p2.Y, p2.X) - rotation, 2 * Math.PI));
            // Example: a wall along +X with rotation 0 gives arg1 = 0 and arg2 = pi, so the result
            // stays false. A rotation of pi flips this and returns true, and ties also return
            // true.
            if (arg1 > arg2 || MathUtil.IsAlmostEqual(arg1, arg2, 1e-06))
            {
                setResult = true;
            }

            return setResult;

        }

        /// <summary>
        /// 创建矩形截面
        /// </summary>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <returns>矩形截面</returns>
        public static PolySection CreateRectSection(double height, double width)
        {
            // Height comes first here, unlike RectSection.CreateSection(width, height). Only
            // Height, Width and BoundaryUV are set.
            RectSection rect = new RectSection();
            rect.Height = height;
            rect.Width = width;
            //创建截面的轮廓点
            List<List<UV>> boundaryUV = new List<List<UV>>();
            double halfWidth = rect.Width / 2;
            double curHeight = rect.Height;
            //按照逆序创建
            List<UV> edge1 = new List<UV>();
            // The four two-point edges run counter-clockwise with the bottom edge on V = 0,
            // centred on U = 0. Example: height 2 and width 1 give the corners (-0.5,0), (0.5,0),
            // (0.5,2) and (-0.5,2).
            edge1.Add(new UV(-halfWidth, 0));
            edge1.Add(new UV(halfWidth, 0));
            boundaryUV.Add(edge1);
            List<UV> edge2 = new List<UV>();
            edge2.Add(new UV(halfWidth, 0));
            edge2.Add(new UV(halfWidth, curHeight));
            boundaryUV.Add(edge2);
            List<UV> edge3 = new List<UV>();
            edge3.Add(new UV(halfWidth, curHeight));
            edge3.Add(new UV(-halfWidth, curHeight));
            boundaryUV.Add(edge3);
            List<UV> edge4 = new List<UV>();
            edge4.Add(new UV(-halfWidth, curHeight));
            edge4.Add(new UV(-halfWidth, 0));
            boundaryUV.Add(edge4);
            rect.BoundaryUV = boundaryUV;

            return rect;
        }

        /// <summary>
        /// A null returned by GetSectionInfo (no family type, or no boundary curves) is passed
        /// straight back. Only an exception triggers the rectangle fallback below.
        /// </summary>
        public static PolySection GetPossibleSectionInfo(FamilyInstance ins)
        {
            PolySection section = null;
            try
            {
                section = GetSectionInfo(ins);
            }
            catch (Exception)
            {
                //case 1: determine the rectangle section shape  from instance or symbol parameter 
                //default 1000mm
                double defaultWidth = UnitConverter.CovertToAPI(1000.0, "Millimeters");
                double defaultHeight = UnitConverter.CovertToAPI(1000.0, "Millimeters");
                // The instance parameter takes precedence over the symbol's. The 1000 mm defaults
                // stay in place for whichever dimension has neither parameter.
                Parameter parameterWidth = MultiVersionFunctions.GetElementParameter(ins, "宽度");
                if (parameterWidth == null)
                {
                    parameterWidth = MultiVersionFunctions.GetElementParameter(ins.Symbol, "宽度");
                    if (parameterWidth != null)
                    {
                        defaultWidth = parameterWidth.AsDouble();
                    }
                }
                else
                {
                    defaultWidth = parameterWidth.AsDouble();
                }
                Parameter parameterHeight = MultiVersionFunctions.GetElementParameter(ins, "高度");
                if (parameterHeight == null)
                {

                    parameterHeight = MultiVersionFunctions.GetElementParameter(ins.Symbol, "高度");
                    if (parameterHeight != null)
                    {
                        defaultHeight = parameterHeight.AsDouble();
                    }
                }
                else
                {
                    defaultHeight = parameterHeight.AsDouble();
                }
                // The arguments are in width, height order.
                section = RectSection.CreateSection(defaultWidth, defaultHeight);
            }
            return section;
        }

        /// <summary>
        /// 获取门窗截面
        /// </summary>
        /// <param name="ins">门窗</param>
        /// <returns>门窗截面</returns>
        public static PolySection GetSectionInfo(FamilyInstance ins)
        {

            //关闭模式是否设定为false:是将现有模式保存下来          
            //the family symbol
            FamilySymbol symbol = ins.Symbol;
            //the family object
            Family fa = symbol.Family;
            // EditFamily opens a separate family document. Each exit below closes it with
            // Close(false), so nothing is saved back.
            Document doc = symbol.Document.EditFamily(fa);
            FamilyManager familyManager = doc.FamilyManager;
            FamilyType curType = null; //现有的FamilyType 
            // The first choice is a family type whose name matches the symbol name exactly, with
            // case counted. Failing that, the first type is used. With no types at all, the result
            // is null and nothing is thrown.
            if (familyManager.Types.Size > 0)
            {
                foreach (FamilyType ft in familyManager.Types)
                {
                    if (string.Compare(symbol.Name, ft.Name) == 0)
                    {
                        curType = ft;
                        break;
                    }
                }
            }

            if (null == curType && familyManager.Types.Size > 0)
            {
                foreach (FamilyType ft in familyManager.Types)
                {
                    curType = ft;
                    break;
                }
            }

            if (curType == null)
            {
                doc.Close(false);
                return null;
            }
            PolySection sec = null;
            Exception failure = null;
            //to get bounding structure
            Autodesk.Revit.DB.Transaction ta = new Autodesk.Revit.DB.Transaction(doc, "Set The ElementType");
            // With clear-after-rollback set, any failures posted while the type is switched are
            // discarded together with the rollback.
            FailureHandlingOptions failureOption = ta.GetFailureHandlingOptions();
            failureOption.SetClearAfterRollback(true);
            ta.SetFailureHandlingOptions(failureOption);
            ta.Start();
            try
            {
                // Setting CurrentType needs the open transaction, and it makes the geometry read
                // below reflect this type's dimensions.
                familyManager.CurrentType = curType;
                FilteredElementCollector openingCollector = new FilteredElementCollector(doc);
                openingCollector.OfClass(typeof(Opening));
                IList<Element> boundaryElements = openingCollector.ToElements();
                double maxInterval = 0;
                Opening maxIntervalOpening = null;
                BoundingBoxXYZ maxIntervalBoundingBoxXYZ = null;
                // Keeps the opening whose bounding-box diagonal is longest. Because the comparison
                // is strict, the earlier element wins a tie. With no openings, maxIntervalOpening
                // stays null and the extrusion branch runs instead.
                foreach (Element boundaryElement in boundaryElements)
                {
                    BoundingBoxXYZ boundingboxXYZ = boundaryElement.get_BoundingBox(null);
                    double interval = boundingboxXYZ.Max.DistanceTo(boundingboxXYZ.Min);
                    if (interval > maxInterval)
                    {
                        maxInterval = interval;
                        maxIntervalOpening = boundaryElement as Opening;
                        maxIntervalBoundingBoxXYZ = boundingboxXYZ;
                    }
                }

                Transform trans = Transform.Identity;
                CurveArray curveAry = null;
                if (null != maxIntervalOpening)
                {
                    //to fix GT PM将门窗的lca类型门窗获取的位置不正确的BUG，修正到矢量左
                    Element host = maxIntervalOpening.Host;
                    // Only wall-hosted openings are handled. Any other host throws, and the catch
                    // below passes that on to the caller once the family document is closed.
                    if (host == null || !(host is Wall))
                    {
                        throw new InvalidOperationException("获取门窗洞截面信息失败!");
                    }
                    Wall wall = host as Wall;
                    Curve wallCurve = (wall.Location as LocationCurve).Curve;
                    // The frame origin sits at X = Y = 0, at the height of the bottom of the
                    // chosen opening's box.
                    XYZ originPoint = new XYZ(0, 0, maxIntervalBoundingBoxXYZ.Min.Z);
                    XYZ yAxle = (wall.Orientation).Normalize();
                    XYZ xAxle = XYZ.Zero;
                    double rotation = (ins.Location as LocationPoint).Rotation;
                    // When GetWindowPlaceDir returns true, local X points from the wall's end to
                    // its start, otherwise from start to end. Either way it is the wall direction
                    // that lies closer to the instance rotation.
                    if (GetWindowPlaceDir(ins))
                    {
                        xAxle = wallCurve.GetEndPoint(0).Subtract(wallCurve.GetEndPoint(1)).Normalize();
                    }
                    else
                    {
                        xAxle = wallCurve.GetEndPoint(1).Subtract(wallCurve.GetEndPoint(0)).Normalize();
                    }
                    // Basis 0 is the wall direction, basis 1 is the cross product of orientation
                    // and X (vertical for a level wall), and basis 2 is the wall's orientation.
                    XYZ zAxle = yAxle.CrossProduct(xAxle);
                    trans.Origin = originPoint;
                    trans.set_Basis(0, xAxle);
                    trans.set_Basis(1, zAxle);
                    trans.set_Basis(2, yAxle);
                    curveAry = maxIntervalOpening.BoundaryCurves;
                }
                else
                {
                    //only kind of window
                    IEnumerable<Element> extrusions = new FilteredElementCollector(doc).
                        OfClass(typeof(Autodesk.Revit.DB.Extrusion)).ToElements().
                        Where<Element>(
                        extrusion => { return extrusion is Extrusion && !(extrusion as Extrusion).IsSolid; }
                        );
                    if (extrusions.Count() > 0)
                    {
                        curveAry = (((extrusions.First()) as Extrusion).Sketch.Profile)[0];
                        Plane plane = ((extrusions.First()) as Extrusion).Sketch.SketchPlane.GetPlane();
                        trans.BasisX = plane.XVec;
                        trans.BasisY = plane.YVec;
                        trans.BasisZ = plane.YVec.CrossProduct(plane.XVec);
                        trans.Origin = plane.Origin;
                    }
                }
                // With neither an opening nor a void extrusion, the transaction is rolled back and
                // the document closed before null is returned.
                if (null == curveAry)
                {
                    if (ta.GetStatus() == TransactionStatus.Started)
                    {
                        ta.RollBack();
                    }
                    doc.Close(false);
                    return null;
                }
                List<Curve> profile = new List<Curve>();

                //to get the section of opening
                List<List<UV>> pontsOfBoundary = ConstructProfile(curveAry, trans, ref profile);
                double width = 0;
                double height = 0;
                // IsStrictRect fills in width and height. In that case the section is built from
                // those two numbers alone, and the computed profile and boundary points are not
                // attached.
                if (GeometryUtil.IsStrictRect(curveAry, ref width, ref height))
                {
                    sec = RectSection.CreateSection(width, height);
                }
                else
                {
                    //to get circle
                    if (curveAry.Size == 1 && (curveAry.get_Item(0) as Arc) != null)
                    {
                        sec = new CircleSection();
                        (sec as CircleSection).Radius = ((curveAry.OfType<Curve>().First() as Arc)).Radius;
                    }
                    else
                    {
                        sec = new PolySection();
                    }
                    sec.Profile = profile;
                    sec.BoundaryUV = pontsOfBoundary;
                    sec.Edges = curveAry;
                }
            }
            catch (Exception ex)
            {
                // On any exception the transaction is rolled back. The exception is passed on
                // to the caller after the family document is closed.
                failure = ex;
                if (ta.GetStatus() == TransactionStatus.Started)
                {
                    ta.RollBack();
                }
            }
            finally
            {
                // Also runs on success, so the change to CurrentType is always undone before the
                // document closes.
                if (ta.GetStatus() == TransactionStatus.Started)
                {
                    ta.RollBack();
                }
            }
            // The document closes before any captured exception is rethrown, so a failure never
            // leaves the family document open.
            doc.Close(false);
            if (failure != null)
            {
                throw failure;
            }
            return sec;
        }


        public static RectSection GetSectionInfo(Opening opening)
        {
            BoundingBoxXYZ boundingboxXYZ = opening.get_BoundingBox(null);
            XYZ minPoint = boundingboxXYZ.Min;
            XYZ maxPoint = boundingboxXYZ.Max;
            XYZ vector = (maxPoint + minPoint) / 2;
            vector = new XYZ(vector.X, vector.Y, minPoint.Z);
            RectSection section = new RectSection();
            // BoundaryRect holds two opposite corners. Height is their Z difference and width is
            // their horizontal distance with Z ignored. Example: (0,0,3) and (3,4,0) give height 3
            // and width 5.
            if (opening.IsRectBoundary)
            {
                XYZ topLeft = opening.BoundaryRect[0];
                XYZ bottomRight = opening.BoundaryRect[1];
                section.Height = Math.Abs(bottomRight.Z - topLeft.Z);
                XYZ leftXoY = new XYZ(topLeft.X, topLeft.Y, 0);
                XYZ rightXoY = new XYZ(bottomRight.X, bottomRight.Y, 0);
                section.Width = leftXoY.DistanceTo(rightXoY);
                section.BoundaryUV = PolySection.CreateProfile(section.Width, section.Height);
                section.Edges = PolySection.CreateEdges(section.Width, section.Height);
            }
            else
            {
                throw new InvalidOperationException("不支持导出非矩形墙洞!");
            }
            return section;
        }

        /// <summary>
        /// 构建门窗截面的轮廓线点集
        /// </summary>
        /// <param name="curveAry">截面轮廓线集</param>
        /// <param name="trans">变换矩阵</param>
        /// <param name="profile">返回门窗轮廓线列表</param>
        /// <returns></returns>
        public static List<List<UV>> ConstructProfile(CurveArray curveAry, Transform trans, ref List<Curve> profile)
        {
            // profile receives every curve transformed into the local frame, while the returned
            // loops hold only the X and Y of the tessellated points, with Z dropped.
            List<List<UV>> PointsOfBoundary = new List<List<UV>>();
            if (curveAry.Size == 1)
            {
                List<UV> firstProfile = new List<UV>();
                // With a single curve such as a circle, profile gets the curve even when null is
                // returned below.
                Curve firstCurve = curveAry.get_Item(0).CreateTransformed(trans);
                profile.Add(firstCurve);
                IList<XYZ> points = firstCurve.Tessellate();
                if (points.Count < 3)
                {
                    return null;
                }
                // When the normal from the first three points has a negative Z, the points are
                // taken in reverse order.
                if (GeometryUtil.GetNormal(points[0], points[1], points[2]).Z < 0)
                {
                    for (int i = points.Count - 1; i >= 0; i--)
                    {
                        XYZ p = points[i];
                        firstProfile.Add(new UV(p.X, p.Y));
                    }
                }
                else
                {
                    for (int i = 0, j = points.Count; i < j; i++)
                    {
                        XYZ p = points[i];
                        firstProfile.Add(new UV(p.X, p.Y));
                    }
                }
                PointsOfBoundary.Add(firstProfile);
            }
            else
            {
                List<int> orderOfCurves = new List<int>();
                foreach (Curve cur in curveAry)
                {
                    profile.Add(cur.CreateTransformed(trans));
                }
                // OrderCurves fills orderOfCurves with 1-based indices whose sign gives direction.
                // Example: -2 means curve 1 (0-based), tessellated and reversed.
                GeometryUtil.OrderCurves(curveAry, orderOfCurves, trans);
                for (int i = 0; i < orderOfCurves.Count; i++)
                {
                    List<UV> curProfile = new List<UV>();
                    // profile keeps the original curve order, but the UV loops follow
                    // orderOfCurves, so the two lists can be ordered differently.
                    IList<XYZ> points = curveAry.get_Item(Math.Abs(orderOfCurves[i]) - 1).CreateTransformed(trans).Tessellate();
                    if (orderOfCurves[i] < 0)
                    {
                        for (int j = points.Count - 1; j >= 0; j--)
                        {
                            XYZ p = points[j];
                            curProfile.Add(new UV(p.X, p.Y));
                        }
                    }
                    else
                    {
                        for (int j = 0, k = points.Count; j < k; j++)
                        {
                            XYZ p = points[j];
                            curProfile.Add(new UV(p.X, p.Y));
                        }
                    }
                    PointsOfBoundary.Add(curProfile);

                }
            }

            //去掉两端的
            List<double> collectionU = new List<double>();
            List<double> collectionV = new List<double>();
            foreach (List<UV> uvList in PointsOfBoundary)
            {
                foreach (UV uv in uvList)
                {
                    collectionU.Add(uv.U);
                    collectionV.Add(uv.V);
                }
            }
            collectionU.Sort();
            collectionV.Sort();
            // The base point is the middle of the U range at the lowest V. Example: U spanning
            // 2..6 and V spanning 1..4 give a base of (4,1), so the shifted points span U -2..2
            // and V 0..3. With no points at all, First() throws InvalidOperationException.
            UV baseUV = new UV((collectionU.First() + collectionU.Last()) / 2, collectionV.First());
            List<List<UV>> returnValue = new List<List<UV>>();
            foreach (List<UV> uvList in PointsOfBoundary)
            {
                List<UV> returnUvList = new List<UV>();
                foreach (UV uv in uvList)
                {
                    returnUvList.Add(uv - baseUV);
                }
                returnValue.Add(returnUvList);
            }

            return returnValue;
        }
    }
}
