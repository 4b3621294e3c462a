/*
 * Builds cross-section descriptions (rectangle, circle or general polygon) for door and window
 * instances and for wall openings. GetSectionInfo for a family instance opens its family for
 * editing and picks the type whose name matches the symbol, falling back to the first type. Inside
 * a transaction that is rolled back on every path, it takes boundary curves and a coordinate frame
 * from the family's largest opening, or else from its first void extrusion. GetWindowPlaceDir
 * picks which wall direction becomes the section X axis, and ConstructProfile turns the curves
 * into UV point lists centred horizontally with their base at V=0. GetPossibleSectionInfo wraps
 * this and, if it throws, builds a rectangle from width and height parameters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using Autodesk.Revit.DB.Architecture;

namespace Revit2GFCOperation
{
    /// <summary>
    /// 门窗操作类
    /// </summary>
    public class OpeningOperation
    {
        /// <summary>
        /// 判断墙上的窗的放置方向（正向还是反向）
        /// </summary>
        /// <param name="instance">窗实例</param>
        /// <returns>true-正向，false-反向</returns>
        public static bool GetWindowPlaceDir(FamilyInstance instance)
        {
            // The result is false unless the comparison below finds the rotation no closer to the
            // start-to-end direction than to the end-to-start direction.
            bool bForward = false;

            Wall wall = instance.Host as Wall;
            // An instance not hosted by a wall, or whose wall has no location curve, counts as
            // forward.
            if (wall == null)
            {
                return true;
            }

            // The wall's location curve gives the axis whose two opposite directions are compared
            // with the window rotation.
            Curve wallCurve = (wall.Location as LocationCurve).Curve;
            if (null == wallCurve)
            {
                return true;
            }

            double windowRotateAngle = 0.0;
            // If the rotation cannot be read, for example when the location is not a point, the
            // angle stays at 0.
            try
            {
                windowRotateAngle = (instance.Location as LocationPoint).Rotation;
            }
            catch { }

            // Angles are signed in -π..π, so a rotation above π is shifted into that range; for
            // example 3π/2 becomes -π/2.
            if (windowRotateAngle > Math.PI)
            {
                windowRotateAngle = windowRotateAngle - 2 * Math.PI;
            }

            // The two wall directions are opposite, so their signed angles from the X axis differ by π; the
            // window faces whichever one its rotation is closer to.
            double wallStartAngle = Math.Atan2(wallCurve.GetEndPoint(1).Y - wallCurve.GetEndPoint(0).Y, wallCurve.GetEndPoint(1).X - wallCurve.GetEndPoint(0).X);
            double wallEndAngle = Math.Atan2(wallCurve.GetEndPoint(0).Y - wallCurve.GetEndPoint(1).Y, wallCurve.GetEndPoint(0).X - wallCurve.GetEndPoint(1).X);

            // IEEERemainder folds each difference into -π..π, so its absolute value is the
            // unsigned angle between the two directions, from 0 to π.
            double startDis = Math.Abs(Math.IEEERemainder(wallStartAngle - windowRotateAngle, 2 * Math.PI));
            double endDis = Math.Abs(Math.IEEERemainder(wallEndAngle - windowRotateAngle, 2 * Math.PI));

            // Forward means the rotation is closer to the end-to-start direction, and ties within
            // 1e-6 also count as forward. Example: a wall from (0,0) to (10,0) gives start angle 0
            // and end angle π. A rotation of 0.1 then gives startDis 0.1 and endDis π−0.1, so the
            // result is false.
            if (startDis > endDis || MathUtil.IsAlmostEqual(startDis, endDis, 1e-06))
            {
                bForward = true;
            }
            return bForward;
        }

        /// <summary>
        /// 构造矩形截面
        /// </summary>
        /// <param name="height">高度(英尺)</param>
        /// <param name="width">宽度(英尺)</param>
        /// <returns></returns>
        public static PolySection CreateRectSection(double height, double width)
        {
            RectSection sectionInfo = new RectSection();
            sectionInfo.Height = height;
            sectionInfo.Width = width;
            List<List<UV>> ProfileList = new List<List<UV>>();
            // Half the width lies on each side of U=0 and the full height rises from V=0. For
            // example, width 2 and height 3 give the corners (-1,0), (1,0), (1,3) and (-1,3),
            // visited counterclockwise.
            double dWidth = sectionInfo.Width / 2;
            double dHeight = sectionInfo.Height;

            List<UV> profile = new List<UV>();
            profile.Add(new UV(-dWidth, 0));
            profile.Add(new UV(dWidth, 0));
            ProfileList.Add(profile);

            profile = new List<UV>();
            profile.Add(new UV(dWidth, 0));
            profile.Add(new UV(dWidth, dHeight));
            ProfileList.Add(profile);

            profile = new List<UV>();
            profile.Add(new UV(dWidth, dHeight));
            profile.Add(new UV(-dWidth, dHeight));
            ProfileList.Add(profile);

            profile = new List<UV>();
            profile.Add(new UV(-dWidth, dHeight));
            profile.Add(new UV(-dWidth, 0));
            ProfileList.Add(profile);

            // The rectangle is stored as four separate two-point segment lists, not as one closed
            // point list.
            sectionInfo.BoundaryUV = ProfileList;
            return sectionInfo;
        }

        /// <summary>
        /// 获取可能的截面数据
        /// </summary>
        /// <param name="ins"></param>
        /// <returns></returns>
        public static PolySection GetPossibleSectionInfo(FamilyInstance ins)
        {
            PolySection sectionInfo = null;
            try
            {
                // Only an exception triggers the fallback below; a null returned without an
                // exception is passed back unchanged.
                sectionInfo = GetSectionInfo(ins);
            }
            catch (Exception)
            {
                // Each dimension defaults to 1000 mm converted to internal units. The instance
                // parameter is tried first, and the type parameter is read only when the instance
                // has none.
                double width = UnitConverter.CovertToAPI(1000, DisplayUnitType.DUT_MILLIMETERS);
                Parameter IAWidth = GLDRevitAPI.MultiVersionFunctions.GetElementParameter(ins, "宽度");
                if (null == IAWidth)
                {
                    IAWidth = GLDRevitAPI.MultiVersionFunctions.GetElementParameter(ins.Symbol, "宽度");
                    if (null != IAWidth)
                    {
                        width = IAWidth.AsDouble();
                    }
                }
                else
                {
                    width = IAWidth.AsDouble();
                }

                double height = UnitConverter.CovertToAPI(1000, DisplayUnitType.DUT_MILLIMETERS);
                Parameter IAHeight = GLDRevitAPI.MultiVersionFunctions.GetElementParameter(ins, "高度");
                if (null == IAHeight)
                {
                    IAHeight = GLDRevitAPI.MultiVersionFunctions.GetElementParameter(ins.Symbol, "高度");
                    if (null != IAHeight)
                    {
                        height = IAHeight.AsDouble();
                    }
                }
                else
                {
                    height = IAHeight.AsDouble();
                }

                sectionInfo = RectSection.CreateSection(width, height);
            }
            return sectionInfo;
        }

        /// <summary>
        /// 获取门窗的截面数据，目前门窗的开洞尺寸可以不和族类型名称对应
        /// </summary>
        /// <param name="ins">构件实例</param>
        /// <returns>截面数据</returns>
        public static PolySection GetSectionInfo(FamilyInstance ins)
        {
            FamilySymbol familySymbol = ins.Symbol;
            Family family = familySymbol.Family;

            Document doc = familySymbol.Document;

            // EditFamily opens a separate family document, and every path out of this method
            // closes it without saving.
            Document familyDoc = doc.EditFamily(family);
            FamilyManager familyManager = familyDoc.FamilyManager;
            FamilyType newType = null;
            // The family type whose name equals the symbol name is preferred, then the first type;
            // with no types at all, the family is closed and null is returned.
            if (familyManager.Types.Size > 0)
            {
                foreach (FamilyType type in familyManager.Types)
                {
                    if (string.Compare(familySymbol.Name, type.Name) == 0)
                    {
                        newType = type;
                        break;
                    }
                }
            }
            if (null == newType && familyManager.Types.Size > 0)
            {
                foreach (FamilyType type in familyManager.Types)
                {
                    newType = type;
                    break;
                }
            }
            if (null == newType)
            {
                familyDoc.Close(false);
                return null;
            }
            PolySection sectionInfo = null;
            // The transaction only allows the current type to be switched so geometry can be read;
            // it is never committed. SetClearAfterRollback discards any failure messages once it
            // is rolled back.
            Transaction action = new
                Transaction(familyDoc, "Set The ElementType");
            FailureHandlingOptions failureOptions = action.GetFailureHandlingOptions();
            failureOptions.SetClearAfterRollback(true);
            action.SetFailureHandlingOptions(failureOptions);
            action.Start();

            #region 是否能通过轮廓面得到截面信息
            try
            {
                #region 根据构件开洞的包围盒最大者获得表示开洞的元素

                // The current type is switched before geometry is read, so the openings measured
                // below belong to the matched type.
                familyManager.CurrentType = newType;

                FilteredElementCollector collector
                        = new FilteredElementCollector(familyDoc);
                // Opening elements inside the family are the first source of the cut outline;
                // extrusions are used only when none qualifies.
                collector.OfClass(typeof(Opening));
                IList<Element> openingList = collector.ToElements();

                double maxDis = 0.0;
                Opening matchOpening = null;
                BoundingBoxXYZ tmpBox = null;
                foreach (Element element in openingList)
                {
                    BoundingBoxXYZ box = element.get_BoundingBox(null);
                    // Each box's size is its Min-to-Max diagonal; for example, a box from (0,0,0)
                    // to (3,0,4) measures 5.
                    double distance = box.Max.DistanceTo(box.Min);
                    if (distance > maxDis)
                    {
                        // maxDis starts at 0, so an opening whose box has zero diagonal is never
                        // chosen.
                        maxDis = distance;
                        matchOpening = element as Opening;
                        tmpBox = box;
                    }
                }

                #endregion

                //截面的坐标转换矩阵
                Transform transform = Transform.Identity;
                CurveArray ca = null;
                if (matchOpening != null)
                {
                    #region 基于开洞轮廓面

                    Element host = matchOpening.Host;
                    // Only a wall-hosted opening gives a wall direction for the section axes;
                    // anything else throws and is passed on to the caller by the catch below.
                    if (host == null || !(host is Wall))
                    {
                        throw new InvalidOperationException("获取门窗洞截面信息失败!");
                    }

                    Wall hostWall = host as Wall;
                    // The host wall's location curve supplies the horizontal axis of the section
                    // frame.
                    Curve hostCurve = (hostWall.Location as LocationCurve).Curve;

                    //截面坐标原点
                    XYZ originPoint = new XYZ(0, 0, tmpBox.Min.Z);

                    //截面法向(向外)
                    XYZ wallNormal = hostWall.Orientation.Normalize();
                    //截面X轴向(相对墙局部坐标系的朝向，刚性门窗确定，柔性门窗不确定)
                    XYZ sectionXDirection = XYZ.Zero;
                    double insAngle = (ins.Location as LocationPoint).Rotation;

                    //判断构件在墙上的放置方向(放置方向指的是正向还是反向)
                    bool bDir = OpeningOperation.GetWindowPlaceDir(ins);

                    //刚性扫掠族截面X轴向根据墙的旋转角度来确定
                    if (bDir)
                    {
                        // For forward placement the section X axis runs from the wall's end point
                        // toward its start, otherwise from start toward end. The origin sits at
                        // (0,0) at the bottom height of the opening's box.
                        sectionXDirection = hostCurve.GetEndPoint(0).Subtract(hostCurve.GetEndPoint(1)).Normalize();
                    }
                    else
                    {
                        sectionXDirection = hostCurve.GetEndPoint(1).Subtract(hostCurve.GetEndPoint(0)).Normalize();
                    }
                    // Y is the wall normal crossed with X, and Z is the wall normal itself, so the
                    // three bases form a right-handed frame.
                    XYZ sectionYDirection = wallNormal.CrossProduct(sectionXDirection);
                    transform.Origin = originPoint;
                    transform.set_Basis(0, sectionXDirection);
                    transform.set_Basis(1, sectionYDirection);
                    transform.set_Basis(2, wallNormal);
                    // The opening's boundary curves are later passed with this frame to
                    // ConstructProfile.
                    ca = matchOpening.BoundaryCurves;
                    #endregion
                }
                else
                {
                    #region 基于拉伸体拉伸轮廓
                    //使用包围盒得出的拉伸体不含截面轮廓信息，还需要继续查找拉伸体
                    //新建的符号可能没有参数，通过拉伸体几何获取对应参数定位的位置

                    collector = new FilteredElementCollector(familyDoc);
                    // Without a qualifying opening, only non-solid (void) extrusions are
                    // considered, and the first one supplies both the curves and the frame.
                    IEnumerable<Element> extrusionIter = collector.OfClass(typeof(Extrusion)).ToElements().Where(extrusion => extrusion is Extrusion && !(extrusion as Extrusion).IsSolid);
                    if (extrusionIter.Count() > 0)
                    {
                        // Only the first profile loop of that extrusion is used; any further loops
                        // or extrusions are ignored.
                        ca = (extrusionIter.First() as Extrusion).Sketch.Profile[0];
                        Plane pl = (extrusionIter.First() as Extrusion).Sketch.SketchPlane.GetPlane();

                        transform.BasisX = pl.XVec;
                        transform.BasisY = pl.YVec;
                        // Y crossed with X is the negative of the sketch plane's usual X×Y normal.
                        transform.BasisZ = pl.YVec.CrossProduct(pl.XVec);
                        transform.Origin = pl.Origin;
                    }
                    #endregion
                }

                // When neither source yields curves, the transaction is undone, the family is
                // closed and null is returned; GetPossibleSectionInfo passes this null on without
                // using its fallback.
                if (ca == null)
                {
                    if (action.GetStatus() == TransactionStatus.Started)
                    {
                        action.RollBack();
                    }
                    familyDoc.Close(false);
                    return null;
                }

                List<Curve> profileCurve = new List<Curve>();

                //截面类型确定
                List<List<UV>> ProfileList = ConstructProfile(ca, transform, ref profileCurve);
                double dHeight = 0.0;
                double dWidth = 0.0;
                // A strict rectangle becomes a RectSection built from the measured height and
                // width only. The UV loops and curves built just above are kept only for other
                // shapes.
                bool bRect = GeometryUtil.IsStrictRect(ca, ref dHeight, ref dWidth);
                if (bRect)
                {
                    sectionInfo = RectSection.CreateSection(dHeight, dWidth);
                }
                else
                {
                    // A loop made of one arc is treated as a circle with that arc's radius; every
                    // other non-rectangular outline becomes a general polygon section.
                    if (ca.Size == 1 && ca[0] is Arc)
                    {
                        //构造圆心洞型
                        sectionInfo = new CircleSection();
                        (sectionInfo as CircleSection).Radius = (((ca.Cast<Curve>()).First()) as Arc).Radius;
                    }
                    else
                    {
                        sectionInfo = new PolySection();
                    }
                    sectionInfo.Profile = profileCurve;
                    sectionInfo.BoundaryUV = ProfileList;
                    sectionInfo.Edges = ca;
                }
            }
            catch (Exception)
            {
                // Exceptions are passed on to the caller after rolling back and closing the family.
                if (action.GetStatus() == TransactionStatus.Started)
                {
                    action.RollBack();
                }
                // The family document is closed here because the rethrow skips the close at the
                // end of the method.
                familyDoc.Close(false);
                throw;
            }
            finally
            {
                // On normal completion this rollback undoes the type switch. After the catch or
                // the early return the status is no longer Started, so it does nothing.
                if (action.GetStatus() == TransactionStatus.Started)
                {
                    action.RollBack();
                }
            }
            #endregion

            familyDoc.Close(false);

            return sectionInfo;
        }

        /// <summary>
        /// 获取墙洞的截面数据
        /// </summary>
        /// <param name="opening">洞口</param>
        /// <returns>截面数据</returns>
        public static RectSection GetSectionInfo(Opening opening)
        {
            BoundingBoxXYZ openingBox = opening.get_BoundingBox(null);
            XYZ MinXYZ = openingBox.Min;
            XYZ MaxXYZ = openingBox.Max;
            XYZ XYZCenter = (MaxXYZ + MinXYZ) / 2.0d;
            XYZCenter = new XYZ(XYZCenter.X, XYZCenter.Y, MinXYZ.Z);
            RectSection sectionInfo = new RectSection();
            //如果是分块矩形洞口
            if (opening.IsRectBoundary)
            {
                // BoundaryRect's two corners give the height as their Z difference and the width
                // as their horizontal distance. For example, corners (0,0,1) and (3,4,3) give
                // height 2 and width 5.
                IList<XYZ> BoundRect = opening.BoundaryRect;
                XYZ min = BoundRect[0];
                XYZ max = BoundRect[1];
                sectionInfo.Height = Math.Abs(max.Z - min.Z);
                sectionInfo.Width = new XYZ(min.X, min.Y, 0).DistanceTo(new XYZ(max.X, max.Y, 0));
                sectionInfo.BoundaryUV = PolySection.CreateProfile(sectionInfo.Width, sectionInfo.Height);

                sectionInfo.Edges = PolySection.CreateEdges(sectionInfo.Width, sectionInfo.Height);
            }
            else
            {
                // Any opening without a rectangular boundary throws, so callers must expect
                // InvalidOperationException.
                throw new InvalidOperationException("不支持导出非矩形墙洞!");
            }

            return sectionInfo;
        }

        /// <summary>
        /// 根据截面轮廓边界信息转换为包围盒的UV信息
        /// </summary>
        /// <param name="curveAry">边界信息</param>
        /// <param name="trans">截面坐标系和族实例局部坐标系转换矩阵</param>
        /// <param name="profile">截面轮廓</param>
        /// <returns>截面轮廓的UV信息</returns>
        public static List<List<UV>> ConstructProfile(
            CurveArray curveAry,
            Transform trans,
            ref List<Curve> profile)
        {
            // Each curve is transformed by trans, tessellated, and flattened to UV by dropping Z.
            // profile receives the transformed curves, and the returned lists hold the tessellated
            // points.
            List<List<UV>> openingProfile = new List<List<UV>>();
            if (curveAry.Size == 1)
            {
                List<UV> subProfile = new List<UV>();
                // The single curve is added to profile before the point count is checked. A result
                // with fewer than three points returns null, but profile keeps that curve.
                Curve tmpCurve = curveAry[0].CreateTransformed(trans);
                profile.Add(tmpCurve);
                IList<XYZ> pts = tmpCurve.Tessellate();
                if (pts.Count < 3)
                {
                    return null;
                }

                // The points are reversed when the normal computed from the first three points has
                // a negative Z.
                XYZ norm = GeometryUtil.GetNormal(pts[0], pts[1], pts[2]);
                if (norm.Z < 0.0)
                {
                    int ptsCount = pts.Count;
                    for (int i = ptsCount - 1; i >= 0; i--)
                    {
                        XYZ tmpPt = pts[i];
                        subProfile.Add(new UV(tmpPt.X, tmpPt.Y));
                    }
                }
                else
                {
                    for (int i = 0, iSize = pts.Count; i < iSize; ++i)
                    {
                        XYZ tmpPt = pts[i];
                        subProfile.Add(new UV(tmpPt.X, tmpPt.Y));
                    }
                }
                openingProfile.Add(subProfile);
            }
            else
            {
                List<int> permute = new List<int>();
                //取得外轮廓线显式转换矩阵后的曲线对象
                foreach (Curve curve in curveAry)
                {
                    profile.Add(curve.CreateTransformed(trans));
                }

                // OrderCurves fills permute with 1-based curve indices in chain order. A negative
                // entry means the curve is traversed backward, so its points are reversed below.
                GeometryUtil.OrderCurves(curveAry, permute, trans);

                for (int i = 0; i < permute.Count; ++i)
                {
                    List<UV> subProfile = new List<UV>();
                    // Curves are transformed a second time here in permuted order, while profile
                    // keeps the original array order.
                    Curve tmpCurve = curveAry[Math.Abs(permute[i]) - 1].CreateTransformed(trans);
                    IList<XYZ> pts = tmpCurve.Tessellate();
                    //负值需要逆序
                    if (permute[i] < 0)
                    {
                        int ptsCount = pts.Count;
                        for (int j = ptsCount - 1; j >= 0; j--)
                        {
                            XYZ tmpPt = pts[j];
                            subProfile.Add(new UV(tmpPt.X, tmpPt.Y));
                        }
                    }
                    else
                    {
                        for (int j = 0, iSize = pts.Count; j < iSize; j++)
                        {
                            XYZ tmpPt = pts[j];
                            subProfile.Add(new UV(tmpPt.X, tmpPt.Y));
                        }
                    }
                    openingProfile.Add(subProfile);
                }
            }
            // Every U and V value from all lists is collected and sorted to find the extremes.
            List<double> allDoubleU = new List<double>();
            List<double> allDoubleV = new List<double>();

            foreach (List<UV> profileList in openingProfile)
            {
                foreach (UV pt in profileList)
                {
                    allDoubleU.Add(pt.U);
                    allDoubleV.Add(pt.V);
                }
            }

            allDoubleU.Sort();
            allDoubleV.Sort();

            // The origin is the midpoint of the U range at the lowest V, so points end up centred
            // on U=0 with their base at V=0. Example: U from 2 to 6 and V from 1 to 4 give origin
            // (4,1), so the point (6,4) becomes (2,3).
            UV originPoint = new UV((allDoubleU.First() + allDoubleU.Last()) / 2, allDoubleV.First());


            List<List<UV>> finalProfile = new List<List<UV>>();
            foreach (List<UV> profileList in openingProfile)
            {
                List<UV> tmp = new List<UV>();
                foreach (UV pt in profileList)
                {
                    tmp.Add(pt - originPoint);
                }
                finalProfile.Add(tmp);
            }
            // In the multi-curve case each inner list holds one curve's points in chain order, not
            // one closed loop.
            return finalProfile;
        }
    }
}
