/*
 * Static helpers that analyse Revit beam and lintel elements: finding the door, window or
 * wall-opening host of a lintel, measuring embedded lengths on either side of a point, resetting
 * justification and offset parameters, rebuilding a location curve with end extensions and stored
 * transforms, and classifying a beam's solid to pick its section face, path, varying height or
 * haunch. The class holds no state; results flow back through return values, ref parameters and
 * objects such as LineEdoProperty. GetSectionByFace relies on GetFaceProjectionMatrix, and the
 * abnormality checks call IsBasicSoild before a face-pairing routine that empties the list it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Revit2GFCModel;
using RevitGeometryUtil;
using GLDRevitAPI;

using Autodesk.AutoCAD.Geometry;

using Revit2GFCCore;

using Autodesk.Revit.DB;

namespace Revit2GFCOperation
{
    //梁构造实现
    public class DORLETORBeamOperation
    {
        //获取埋置长度
        /// <summary>
        /// 获取埋置长度
        /// </summary>
        /// <param name="width">墙厚</param>
        /// <param name="pt">梁中心点坐标</param>
        /// <param name="curve">梁中心线</param>
        /// <param name="dStLength">梁起点埋置长度</param>
        /// <param name="dEndLength">梁终点埋置长度</param>
        public static void GetLintelInWallInfo(double width, XYZ pt,
            Autodesk.Revit.DB.Curve curve,ref double dStLength, 
            ref double dEndLength )
        {
            // Projects pt onto the curve and measures from each curve end to that foot point, so
            // pt need not lie on the centre line; both distances are scaled by
            // MathUtil.LinearScale before width is subtracted, so width must already be in the
            // scaled unit.
            XYZ ptClose = curve.Project(pt).XYZPoint;
            double dCurrenStLength = curve.GetEndPoint(0).DistanceTo(ptClose) * MathUtil.LinearScale;//起点到梁中心点的距离
            double dCurrentEndLength = curve.GetEndPoint(1).DistanceTo(ptClose) * MathUtil.LinearScale;//终点到梁中心点的距离
            // Example: scaled distances 1500 and 900 with width 200 give embedded lengths 1400 and
            // 800.
            dStLength = dCurrenStLength - width / 2; //起点埋置长度为起点到梁中心点的距离 - 梁宽的一半
            dEndLength = dCurrentEndLength - width / 2; //终点埋置长度为终点到梁中心点的距离 - 梁宽的一半

            // A point nearer an end than half the width gives a negative length, e.g. distance 50
            // with width 200 gives -50, which is clamped to 0; both ref outputs are always
            // overwritten.
            if (dStLength < 0)//小于0
            {
                dStLength = 0;
            }

            if (dEndLength < 0)
            {
                dEndLength = 0;
            }
        }

        /// <summary>
        /// 获得梁的宿主
        /// </summary>
        /// <param name="element">梁的Element</param>
        /// <returns>梁的宿主</returns>
        /// 假设梁连着门窗或墙洞的下缘，门窗沿水平方向开洞
        public static Autodesk.Revit.DB.Element GetLintelBeamHost(Autodesk.Revit.DB.Element element,
          Revit2GFCModel.RevitData data)
        {
            //过滤文档中所有的物体，获得门窗墙洞
            IList<Element> arrElement = data.FilterElementByGLDType(new string[] { "门", "窗", "墙洞" });
            // Ids are collected only to seed the collector below; an empty list returns null
            // early, which also avoids building a FilteredElementCollector from an empty id set,
            // which the Revit API does not accept.
            IList<ElementId> listId = new List<ElementId>();

            foreach (Element tempElement in arrElement)
            {
                listId.Add(tempElement.Id);
            }

            if (listId.Count == 0)
            {
                return null;
            }

            //根据门窗墙洞列表过滤
            FilteredElementCollector fec = new FilteredElementCollector(data.Document, listId);

            // 获得梁的包围盒是所有的包围盒里的哪个
            BoundingBoxXYZ elementBoundingBox = element.get_BoundingBox(null);
            // Passing null to get_BoundingBox asks for the model box; an element without one
            // cannot be matched, so null is returned.
            if (elementBoundingBox == null)
            {
                return null;
            }

            XYZ ptBasePos = elementBoundingBox.Min;
            XYZ ptEndPos = elementBoundingBox.Max;
            // The beam box becomes an Outline so BoundingBoxIntersectsFilter keeps only openings
            // whose boxes touch or overlap it; WherePasses narrows fec in place.
            Outline outline = new Outline(ptBasePos, ptEndPos);
            BoundingBoxIntersectsFilter boundingBoxIntersectsFilter 
                = new BoundingBoxIntersectsFilter(outline);
            fec.WherePasses(boundingBoxIntersectsFilter);

            IList<Element> arrHostElement = fec.ToElements();
            if (arrHostElement == null || arrHostElement.Count == 0)
            {
                return null;
            }
            else if (arrHostElement.Count == 1)
            {
                // A single overlapping opening is taken as the host with no height test.
                return arrHostElement[0];
            }
            else
            {
                // With several candidates, only openings whose box bottom lies below the beam box
                // bottom are kept, in line with the assumption that the beam rests on the
                // opening's upper edge.
                List<Element> listLowEdgeHost = new List<Element>();
                BoundingBoxXYZ boundingBox;
                foreach (Element obj in arrHostElement)
                {
                    boundingBox = obj.get_BoundingBox(null);
                    if (boundingBox.Min.Z < ptBasePos.Z)
                    {
                        listLowEdgeHost.Add(obj);
                    }
                }

                // Exactly one lower opening wins outright; if none is lower, the loop below runs
                // over an empty list and null is returned.
                if (listLowEdgeHost.Count == 1)
                {
                    return listLowEdgeHost[0];
                }

                // Among several lower openings the one whose box centre is nearest the beam box
                // centre wins, and ties keep the first found; e.g. centre distances 0.4 and 1.2
                // pick the first opening.
                double dMinDistance = double.MaxValue;
                Element mostClosestElement = null;
                double distance = 0;
                foreach (Element obj in listLowEdgeHost)
                {
                    boundingBox = obj.get_BoundingBox(null);
                    distance = GeometryUtil.MidPoint(ptEndPos, ptBasePos).DistanceTo(GeometryUtil.MidPoint(boundingBox.Max, boundingBox.Min));
                    if (distance < dMinDistance)
                    {
                        mostClosestElement = obj;
                        dMinDistance = distance;
                    }
                }

                return mostClosestElement;
            }
        }

        /// <summary>
        /// 获得文档中一条梁的宿主
        /// </summary>
        /// <param name="element">梁Element</param>
        /// <param name="listData">参照文档列表</param>
        /// <returns>梁的宿主</returns>
        public static Autodesk.Revit.DB.Element GetLintelBeamHost(Autodesk.Revit.DB.Element element, List<RevitData> listData )
        {
            //获得文档中所有的门窗和墙洞
            string[] arrStr = new string[] { "门", "窗", "墙洞" };
            // Unlike the single-document overload, openings are gathered from every RevitData with
            // FilterElementByGLDType_All, and their ids serve only as an emptiness check.
            List<Element> list = new List<Element>();
            foreach (RevitData data in listData)
            {
                list.AddRange(data.FilterElementByGLDType_All(arrStr));
            }

            IList<ElementId> listId = new List<ElementId>();

            foreach (Element tempElement in list)
            {
                listId.Add(tempElement.Id);
            }

            if (listId.Count == 0)
            {
                return null;
            }

            // 获得梁的包围盒
            BoundingBoxXYZ elementBoundingBox = element.get_BoundingBox(null);

            // The beam box is still needed below for the height test and centre distances, so an
            // element without one returns null.
            if (elementBoundingBox == null)
            {
                return null;
            }

            //根据梁的Element获得父物体列表
            IList<Element> arrHostElement = RevitController.
                GetParentRelation(element, listData, arrStr);

            // Candidates come from RevitController.GetParentRelation instead of a bounding-box
            // filter; from here the choice follows the same steps as the other overload: one
            // candidate returned directly, otherwise the lower openings, then the nearest centre.
            if (arrHostElement == null || arrHostElement.Count == 0)
            {
                return null;
            }
            else if (arrHostElement.Count == 1)
            {
                return arrHostElement[0];
            }
            else
            {
                List<Element> listLowEdgeHost = new List<Element>();

                BoundingBoxXYZ boundingBox;
                foreach (Element obj in arrHostElement)
                {
                    boundingBox = obj.get_BoundingBox(null);
                    // The height test compares against the beam box Min.Z, the same value the
                    // other overload keeps in ptBasePos.Z.
                    if (boundingBox.Min.Z < elementBoundingBox.Min.Z)
                    {
                        listLowEdgeHost.Add(obj);
                    }
                }

                if (listLowEdgeHost.Count == 1)
                {
                    return listLowEdgeHost[0];
                }

                double dMinDistance = double.MaxValue;
                Element mostClosestElement = null;
                double distance = 0;
                foreach (Element obj in listLowEdgeHost)
                {
                    boundingBox = obj.get_BoundingBox(null);
                    distance = GeometryUtil.MidPoint(elementBoundingBox.Max, elementBoundingBox.Min).
                        DistanceTo(GeometryUtil.MidPoint(boundingBox.Max, boundingBox.Min));
                    if (distance < dMinDistance)
                    {
                        mostClosestElement = obj;
                        dMinDistance = distance;
                    }
                }

                return mostClosestElement;
            }
        }

        #region 异常情况

        /// <summary>
        /// 检查梁实体是否有偏移
        /// </summary>
        /// <param name="instance"></param>
        /// <returns>true-偏移过 false-没有偏移</returns>
        public static bool IsParamSetChanged(FamilyInstance instance, 
            BuiltInParameter yJustificationParamName,
            BuiltInParameter yOffsetValueParamName, 
            BuiltInParameter zJustificationParamName,
            BuiltInParameter zOffsetValueParamName
        )
        {
            // Despite its name this method writes: each parameter that exists and differs from its
            // expected value is set back to it, so it must run inside an open Revit transaction
            // and it changes the instance's placement.
            bool isChanged = false;

            Parameter yJustification = instance.get_Parameter(yJustificationParamName);
            // Absent parameters (null) are skipped and never count as a change.
            if (null != yJustification && 2 != yJustification.AsInteger()) //ylocline
            {
                isChanged = true;
                yJustification.Set(2);
            }

            Parameter yOffsetValue = instance.get_Parameter(yOffsetValueParamName);
            // An offset counts as changed only when its magnitude is at least 1e-6; e.g. 0.0000005
            // is treated as zero and left alone.
            if (null != yOffsetValue && !(Math.Abs(yOffsetValue.AsDouble()) < 1e-6)) //yoffset
            {
                isChanged = true;
                yOffsetValue.Set(0);
            }

            Parameter zJustification = instance.get_Parameter(zJustificationParamName);
            if (null != zJustification && zJustification.AsInteger() != 0)//zjustification
            {
                isChanged = true;
                zJustification.Set(0);
            }

            Parameter zOffsetValue = instance.get_Parameter(zOffsetValueParamName);
            if (null != zOffsetValue && !(Math.Abs(zOffsetValue.AsDouble()) < 1e-6)) //zoffset
            {
                isChanged = true;
                zOffsetValue.Set(0);
            }

            // True when at least one of the four parameters was reset.
            return isChanged;
        }

        /// <summary>
        /// 检查实例是否有偏移
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static bool IsInstanceOffseted(FamilyInstance instance)
        {
            // Without a YZ_JUSTIFICATION parameter the instance is reported as not offset and
            // nothing is changed.
            Parameter symDirectionParam = instance.get_Parameter(BuiltInParameter.YZ_JUSTIFICATION);
            if (null == symDirectionParam)
            {
                return false;
            }

            bool isChanged = false;
            int symDirection = symDirectionParam.AsInteger();

            // Value 0 selects the single set of Y/Z justification and offset parameters; any other
            // value uses separate start and end sets.
            if (symDirection == 0)
            {
                isChanged = IsParamSetChanged(instance,
                BuiltInParameter.Y_JUSTIFICATION,
                BuiltInParameter.Y_OFFSET_VALUE,
                BuiltInParameter.Z_JUSTIFICATION,
                BuiltInParameter.Z_OFFSET_VALUE);
            }
            else
            {
                isChanged = IsParamSetChanged(instance,
                BuiltInParameter.START_Y_JUSTIFICATION,
                BuiltInParameter.START_Y_OFFSET_VALUE,
                BuiltInParameter.START_Z_JUSTIFICATION,
                BuiltInParameter.START_Z_OFFSET_VALUE);

                // The |= keeps both calls running, so the end parameters are reset even when the
                // start set already reported a change; a short-circuit || would skip them.
                isChanged |= IsParamSetChanged(instance,
                    BuiltInParameter.END_Y_JUSTIFICATION,
                    BuiltInParameter.END_Y_OFFSET_VALUE,
                    BuiltInParameter.END_Z_JUSTIFICATION,
                    BuiltInParameter.END_Z_OFFSET_VALUE);
            }

            return isChanged;
        }

        /// <summary>
        /// 根据元素信息得到构件的位置等信息
        /// </summary>
        /// <param name="transformInfos">相对于坐标原点的变换信息</param>
        /// <param name="element"></param>
        /// <returns></returns>
        public static Curve GetActualLocationCurve(Dictionary<int, InstanceTransformInfo> transformInfos, Element element)
        {
            // The result stays null when the element has no LocationCurve; otherwise it is the
            // location curve, possibly extended and transformed.
            Curve actualCurve = null;
            Curve originalLocCurve = null;

            if (null != element.Location)
            {
                LocationCurve crvLoc = element.Location as Autodesk.Revit.DB.LocationCurve;
                if (null != crvLoc)
                {
                    //将构件的位置曲线拷贝至originalLocCurve.
                    originalLocCurve = crvLoc.Curve.Clone();
                }
            }

            if (null != originalLocCurve)
            {
                // Extension values are read only when the parameter exists and is stored as a
                // double; otherwise they stay 0 and leave that end where it is.
                Parameter startOffsetParam = element.get_Parameter(BuiltInParameter.START_EXTENSION);
                double startOffsetValue = 0;
                if (null != startOffsetParam && StorageType.Double == startOffsetParam.StorageType)
                {
                    startOffsetValue = startOffsetParam.AsDouble();
                }

                Parameter endOffsetParam = element.get_Parameter(BuiltInParameter.END_EXTENSION);
                double endOffsetValue = 0;
                if (null != endOffsetParam && StorageType.Double == endOffsetParam.StorageType)
                {
                    endOffsetValue = endOffsetParam.AsDouble();
                }

                // Only straight lines are extended; arcs and other curves keep their original ends
                // even when extensions are set.
                if (originalLocCurve is Line)
                {
                    Line line = originalLocCurve as Line;
                    // Each end moves outward along the unit direction: for (0,0,0)-(10,0,0) with
                    // start 1 and end 2 the new line runs from (-1,0,0) to (12,0,0); a negative
                    // value shortens that end instead.
                    XYZ extendDir = line.GetEndPoint(1) - line.GetEndPoint(0);
                    extendDir = extendDir.Normalize();
                    XYZ stCurvePoint = line.GetEndPoint(0) - extendDir * startOffsetValue;
                    XYZ endCurvePoint = line.GetEndPoint(1) + extendDir * endOffsetValue;

                    Line newLocLine = Line.CreateBound(stCurvePoint, endCurvePoint);

                    //修改originalLocCurve，将拉伸值考虑进去。
                    originalLocCurve = newLocLine;
                }

                //如果构件没有存储任何变换信息，则直接提取构件的位置曲线信息。
                if (transformInfos == null)
                {
                    return originalLocCurve;
                }
                // The lookup key is the element id's integer value. The inverse of PreOffsetMat is
                // applied first and PosOffsetMat second; swapping the order would give a different
                // curve unless the two matrices commute.
                if (transformInfos.ContainsKey(element.Id.IntegerValue))
                {
                    Transform preTransform = transformInfos[element.Id.IntegerValue].PreOffsetMat;
                    Transform posTransform = transformInfos[element.Id.IntegerValue].PosOffsetMat;
                    //由于之前可能构件被移动至坐标原点，则需要先将变换矩阵的逆作用
                    Curve preTransCurve = originalLocCurve.CreateTransformed(preTransform.Inverse);
                    actualCurve = preTransCurve.CreateTransformed(posTransform);
                }

                //如果变换后的值不是曲线,则使用直接提取的位置曲线。
                if (null == actualCurve)
                {
                    // Elements with no stored transform also arrive here and get the extended
                    // location curve.
                    actualCurve = originalLocCurve;
                }
            }
            return actualCurve;
        }

        /// <summary>
        /// 判断某个曲线是否是绕center顺时针旋转
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="center"></param>
        /// <returns></returns>
        public static bool IsCurveClockwise(Curve curve, XYZ center, XYZ refDirection)
        {
            //方向是center指向curve
            bool isClockWise = false;
            // The curve is sampled at both ends and at normalized parameter 0.5, and each sample
            // becomes a vector from center.
            XYZ stPoint = curve.GetEndPoint(0);
            XYZ halfPoint = curve.Evaluate(0.5, false);
            XYZ endPoint = curve.GetEndPoint(1);
            XYZ stDir = stPoint - center;
            XYZ halfDir = halfPoint - center;
            XYZ endDir = endPoint - center;
            //求出stDir绕refDirection旋转至中点和终点方向的角度
            double rotatedToHalfAngle = stDir.AngleOnPlaneTo(halfDir, refDirection);
            double rotatedToEndAngle = stDir.AngleOnPlaneTo(endDir, refDirection);
            // AngleOnPlaneTo measures counter-clockwise about refDirection in the range 0 to 2π,
            // so a counter-clockwise arc reaches its midpoint first (e.g. 45° then 90°) while a
            // clockwise one wraps around (e.g. 315° then 270°), making the end angle the smaller
            // one.
            if (rotatedToEndAngle < rotatedToHalfAngle)
            {
                isClockWise = true;
            }
            return isClockWise;
        }

        /// <summary>
        /// 构造拉伸需要的循环
        /// </summary>
        /// <returns></returns>
        public static List<CurveLoop> ReverseCurves(List<CurveLoop> listLoops)
        {
            // A new list of new loops is built; the curves of each loop are reversed one by one
            // but appended in their original order.
            List<CurveLoop> listRet = new List<CurveLoop>();

            foreach (CurveLoop loop in listLoops)
            {
                CurveLoop curveLoop = new CurveLoop();
                foreach (Curve curve in loop) //逆置
                {
                    Curve curve2 = MultiVersionFunctions.ReverseCurve(curve);
                    curveLoop.Append(curve2);
                }
                listRet.Add(curveLoop);
            }

            return listRet;
        }

        /// <summary>
        /// 将面投影到以location为轨迹的横切面上
        /// </summary>
        /// <param name="face">面</param>
        /// <param name="location">轨迹</param>
        /// <returns></returns>
        public static Transform GetFaceProjectionMatrix(PlanarFace face, Curve location)
        {
            //以面某点作为原点
            XYZ orgin = face.Origin;
            //获得面的法向量
            XYZ normal = MultiVersionFunctions.GetPlanceFaceNormal(face).Normalize();
            // The tangent at the start parameter of location decides which side of the face the
            // normal must point to.
            XYZ startTangent = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            // The test is true exactly when the dot product is positive, so afterwards the normal
            // never points along the start tangent; a normal at right angles to the tangent keeps
            // its sign.
            if (startTangent.DotProduct(normal) > startTangent.DotProduct(-normal))
            {
                normal = -normal;
            }
            // 以原点和法向量构造变换矩阵
            Matrix3d transMat3d = Matrix3d.AlignCoordinateSystem(GeometryConverter.ToCadPoint3d(orgin), //源坐标系原点。
                Vector3d.ZAxis.CrossProduct(GeometryConverter.ToCadVector3d(normal)),   //源坐标系X轴。
                Vector3d.ZAxis,      //源坐标系Y轴。
                GeometryConverter.ToCadVector3d(normal),   //源坐标系Z轴。
                Point3d.Origin,     //目标坐标系原点。
                new Vector3d(1f, 0.0f, 0.0f),    //目标坐标系X轴。
                new Vector3d(0.0f, 1f, 0.0f),    //目标坐标系Y轴。
                new Vector3d(0.0f, 0.0f, 1f)     //目标坐标系Z轴。
                );
            // The source frame uses the face origin, X = world Z × normal, Y = world Z and Z =
            // normal, and is mapped onto the world axes, so a point on the face lands at z ≈ 0
            // with its height along y. These axes are mutually perpendicular only when the normal
            // is horizontal; a vertical normal makes X a zero vector.
            return GeometryConverter.ToRvtMatrix3d(transMat3d);
        }

        /// <summary>
        /// 将面投影到以location为轨迹的横切面上
        /// </summary>
        /// <param name="origin">原点</param>
        /// <param name="normal">法线方向</param>
        /// <param name="location">轨迹</param>
        /// <returns></returns>
        public static Transform GetFaceProjectionMatrix(XYZ origin, XYZ normal, Curve location)
        {
            // Same construction as the face overload, but origin and normal come from the caller
            // and the normal is used without Normalize.
            XYZ startTangent = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            if (startTangent.DotProduct(normal) > startTangent.DotProduct(-normal))
            {
                normal = -normal;
            }
            Matrix3d transMat3d = Matrix3d.AlignCoordinateSystem(GeometryConverter.ToCadPoint3d(origin), //源坐标系原点。
                Vector3d.ZAxis.CrossProduct(GeometryConverter.ToCadVector3d(normal)),   //源坐标系X轴。
                Vector3d.ZAxis,      //源坐标系Y轴。
                GeometryConverter.ToCadVector3d(normal),   //源坐标系Z轴。
                Point3d.Origin,     //目标坐标系原点。
                new Vector3d(1f, 0.0f, 0.0f),    //目标坐标系X轴。
                new Vector3d(0.0f, 1f, 0.0f),    //目标坐标系Y轴。
                new Vector3d(0.0f, 0.0f, 1f)     //目标坐标系Z轴。
                );
            return GeometryConverter.ToRvtMatrix3d(transMat3d);
        }

        /// <summary>
        /// 将面投影到以location为轨迹的横切面上
        /// </summary>
        /// <param name="face">面</param>
        /// <param name="location">轨迹</param>
        /// <returns></returns>
        public static Transform GetFaceProjectionMatrix_Ex(PlanarFace face, Curve location)
        {
            //以面某点作为原点
            XYZ orgin = face.Origin;
            //获得面的法向量
            XYZ normal = MultiVersionFunctions.GetPlanceFaceNormal(face).Normalize();
            // A horizontal face (normal ±Z) returns Identity at once, since Z × normal would be a
            // zero vector there; points of such a face then stay in world coordinates.
            if (normal.IsAlmostEqualTo(
                new XYZ(0, 0, 1))
                || normal.IsAlmostEqualTo(new XYZ(
                0, 0, -1))
                )
                return Transform.Identity;

            XYZ startTangent = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            if (startTangent.DotProduct(normal) > startTangent.DotProduct(-normal))
            {
                normal = -normal;
            }
            // 以原点和法向量构造变换矩阵
            Matrix3d transMat3d = Matrix3d.AlignCoordinateSystem(GeometryConverter.ToCadPoint3d(orgin), //源坐标系原点。
                Vector3d.ZAxis,      //源坐标系X轴。
                Vector3d.ZAxis.CrossProduct(GeometryConverter.ToCadVector3d(normal)),   //源坐标系Y轴。
                GeometryConverter.ToCadVector3d(normal),   //源坐标系Z轴。
                Point3d.Origin,     //目标坐标系原点。
                new Vector3d(1f, 0.0f, 0.0f),    //目标坐标系X轴。
                new Vector3d(0.0f, 1f, 0.0f),    //目标坐标系Y轴。
                new Vector3d(0.0f, 0.0f, 1f)     //目标坐标系Z轴。
                );
            // Compared with GetFaceProjectionMatrix the first two source axes are swapped: X is
            // world Z and Y is Z × normal, so the face's height maps to x and its horizontal
            // direction to y.
            return GeometryConverter.ToRvtMatrix3d(transMat3d);
        }

        /// <summary>
        /// 用于获得梁的截面轮廓信息
        /// </summary>
        /// <param name="face"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        /// 根据梁体定位线和梁端面获得梁截面
        public static PolySection GetSectionByFace(PlanarFace face, Curve location)
        {
            // Stays null for a null face; otherwise it becomes a RectSection, CircleSection or
            // plain PolySection, each with Edges and BoundaryUV filled.
            PolySection section = null;
            if (null != face)
            {
                //获得梁的面的外边线loop
                CurveArray curveArray = new CurveArray();
                bool bRes = GeometryUtil.GetFaceCurves(face, ref curveArray);
                CurveArray curveLoop = null;
                // When GetFaceCurves returns false the collected curves are first passed through
                // CombainLoop; when it returns true they are used as they are.
                if (!bRes)
                {
                    curveLoop = GeometryUtil.CombainLoop(curveArray);
                }
                else
                {
                    curveLoop = curveArray;
                }

                //如果梁的截面是矩形，进行相应处理
                double dWidth = 0;
                double dHeight = 0;
                // The rectangle test comes first, so a loop passing IsStrictRect is never tried as
                // a circle; only a loop made of a single Arc becomes a CircleSection with that
                // arc's radius.
                bool isRect = GeometryUtil.IsStrictRect(curveLoop, ref dWidth, ref dHeight);
                if (isRect)
                {
                    section = new RectSection() { Width = dWidth, Height = dHeight };
                }
                    //如果是圆形，进行相应处理
                else if (curveLoop.Size == 1 && curveLoop[0] is Arc)
                {
                    Arc arc = curveLoop[0] as Arc;
                    section = new CircleSection() { Radius = arc.Radius };
                }
                else
                {
                    section = new PolySection();
                }

                //获取梁的变换矩阵
                Transform projectionMat = GetFaceProjectionMatrix(face, location);

                //获得面的boundUV和loop都是UV前两维都是坐标值
                List<List<UV>> listBoundPointUV = new List<List<UV>>();
                foreach (Curve curve in curveLoop)
                {
                    List<UV> listUV = new List<UV>();
                    //curve变换，采样得到listXYZ
                    Curve curveTrans = curve.CreateTransformed(projectionMat);

                    IList<XYZ> arrXYZs = curveTrans.Tessellate();

                    foreach (XYZ xyz in arrXYZs)
                    {
                        UV pt2d = new UV(xyz.X, xyz.Y);
                        listUV.Add(pt2d);
                    }
                    listBoundPointUV.Add(listUV);
                }

                // Edges keeps the untransformed curves in model coordinates, while BoundaryUV
                // holds the projected 2D points.
                section.Edges = curveLoop;
                section.BoundaryUV = listBoundPointUV;
            }
            return section;
        }

        //添加方向判断
        /// <summary>
        /// 判断侧面投影到底面是否完全落在底面轮廓里
        /// </summary>
        /// <param name="sideFaces">侧面面列表</param>
        /// <param name="sectionFaces">端面面列表</param>
        /// <returns></returns>
        public static bool ProjectionInSection(List<Face> sideFaces, List<PlanarFace> sectionFaces)
        {
            // Stays true unless some sampled side-face point, pushed along the path direction onto
            // the first section face's plane, falls outside that face.
            bool result = true;
            // The direction runs from the first section face origin to the last one's, so the list
            // needs at least two faces at different positions to give a usable direction.
            XYZ projectionDirection = sectionFaces.Last().Origin - sectionFaces.First().Origin;
            projectionDirection = projectionDirection.Normalize();
            // The plane passes through the first section face with its normal; it is converted to
            // an AutoCAD plane so Point3d.Project can project along a chosen direction rather than
            // along the normal.
            Autodesk.AutoCAD.Geometry.Plane oplane = GeometryConverter.ToCadPlane(new Autodesk.Revit.DB.Plane(MultiVersionFunctions.GetPlanceFaceNormal(sectionFaces.First()), sectionFaces.First().Origin));
            foreach (Face face in sideFaces)
            {
                EdgeArrayArray edgeArrs = face.EdgeLoops;
                foreach (EdgeArray edges in edgeArrs)
                {
                    foreach (Edge edge in edges)
                    {
                        IList<XYZ> pts = edge.Tessellate();
                        foreach (XYZ pt in pts)
                        {
                            Point3d noPlanarPoint = GeometryConverter.ToCadPoint3d(pt).Project(oplane, GeometryConverter.ToCadVector3d(projectionDirection));
                            XYZ planarPoint = GeometryConverter.ToRvtPoint3d(noPlanarPoint);
                            // Points already on the plane (within 0.001) are skipped; for the rest
                            // a segment from the projected point back to the original is tested
                            // against the first section face, and a Disjoint result means the
                            // projection misses it.
                            if (!planarPoint.IsAlmostEqualTo(pt, 0.001))
                            {
                                Line curve = Line.CreateBound(planarPoint, pt);
                                SetComparisonResult r = sectionFaces.First().Intersect(curve);
                                if (r == SetComparisonResult.Disjoint)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 判断构件实体是否符合异常情况
        /// 判断与轨迹方向平行的端面个数为2且面积相等，然后将其余表面投影到端面上
        /// </summary>
        /// <param name="location">构件的轨迹曲线</param>
        /// <returns></returns>
        public static bool IsAbnormality(Element element, ref Curve location, ref PlanarFace sectionFace)
        {

            // Tangents at both ends of location are taken so that end faces of a curved path are
            // also recognized.
            XYZ startTangent = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            XYZ endTangent = location.ComputeDerivatives(location.GetEndParameter(1), false).BasisX;
            List<Solid> listSolid = new List<Solid>();
            List<Mesh> listMesh = new List<Mesh>();
            //获得元素的实体信息，梁的话应该能获得一个实体和若干个网格
            GeometryUtil.GetSolidsAndMeshs(element, ref listSolid, ref listMesh, false);
            // An element with no solid at all counts as abnormal.
            if (listSolid.Count < 1)
            {
                return true;
            }

            //求最大的实体
            Solid ms = null;
            // Only the largest solid by volume is examined; smaller solids are ignored here.
            double maxV = double.MinValue;
            foreach (Solid s in listSolid)
            {
                if (s.Volume > maxV)
                {
                    maxV = s.Volume;
                    ms = s;
                }
            }
            if (null == ms)
            {
                return true;
            }

            List<PlanarFace> listSideFace = new List<PlanarFace>();
            List<Face> listFaces = new List<Face>();

            // Planar faces whose normal is within the IsParallel tolerance of either end tangent
            // go to listSideFace as candidate end sections; non-planar faces and all other planar
            // faces go to listFaces.
            foreach (Autodesk.Revit.DB.Face f in ms.Faces)
            {
                PlanarFace planarFace = f as PlanarFace;
                if (null == planarFace)
                {
                    listFaces.Add(f);
                    continue;
                }
                if (GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(planarFace), startTangent, 0.05235987755982988) || GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(planarFace), endTangent, 0.05235987755982988))
                {
                    listSideFace.Add(planarFace);
                }
                else
                {
                    listFaces.Add(f);
                }               
            }

            if (listSideFace.Count != 2)//侧面个数
            {
                return true;
            }

            //面积比较
            if (!MathUtil.IsAlmostEqual(listSideFace[0].Area, listSideFace[1].Area, 1e-6))
            {
                // Two end faces whose areas differ by more than 1e-6 are reported as abnormal.
                return true;
            }

            // The remaining faces are projected along the path onto the first end face; any point
            // landing outside it reports the element as abnormal.
            bool bDectect = ProjectionInSection(listFaces, listSideFace);
            if (!bDectect)
            {
                return true;
            }

            //两个侧面中离location起点较近的那个作为真实截面
            XYZ locationStart = location.GetEndPoint(0);
            // Origin distance to the start of location decides which end face becomes sectionFace;
            // on a tie the last face is taken.
            double face1DistanceStart = locationStart.DistanceTo(listSideFace.First().Origin);
            double face2DistanceStart = locationStart.DistanceTo(listSideFace.Last().Origin);
            if (face1DistanceStart < face2DistanceStart)
            {
                sectionFace = listSideFace.First();
            }
            else
            {
                sectionFace = listSideFace.Last();
            }
            //根据面构造几何信息
            CurveArray loopCurveArray = new CurveArray();
            bool bRes = GeometryUtil.GetFaceCurves(sectionFace, ref loopCurveArray);
            CurveArray loopCurve = null;
            if (!bRes)
            {
                loopCurve = GeometryUtil.CombainLoop(loopCurveArray);
            }
            else
            {
                loopCurve = loopCurveArray;
            }

            //判断截面是否为矩形或圆形
            double dWidth = 0;
            double dHeight = 0;
            // Both tests run; only a loop that is neither a strict rectangle nor a circle leads to
            // the location adjustment below.
            bool isRect = GeometryUtil.IsStrictRect(loopCurve, ref dWidth, ref dHeight);
            double dRadius = 0;
            bool isCircle = GeometryUtil.IsCircle(loopCurve, ref dRadius);
            if (!isRect && !isCircle)
            {
                //当前构建截面有可能异常，则修改location末端的点
                if (location is Line)
                {
                    // Only planar faces among the remaining faces are considered for the
                    // replacement path.
                    List<PlanarFace> tmpListFace = new List<PlanarFace>();

                    foreach (Autodesk.Revit.DB.Face f in listFaces)
                    {
                        PlanarFace planarFace2 = f as PlanarFace;
                        if (planarFace2 != null)
                        {
                            tmpListFace.Add(planarFace2);
                        }
                    }

                    //按高度从大到小排序
                    tmpListFace.Sort(compareFace);
                    // After sorting by descending origin Z, the first face whose normal is
                    // parallel to world Z is the highest horizontal face.
                    PlanarFace face = null;
                    foreach (PlanarFace pface in tmpListFace)
                    {
                        if (GeometryConverter.ToCadVector3d(MultiVersionFunctions.GetPlanceFaceNormal(pface)).IsParallelTo(Vector3d.ZAxis))
                        {
                            face = pface;
                            break;
                        }
                    }

                    if (null != face)
                    {
                        Curve line1 = null;
                        Curve line2 = null;
                        // That face is intersected with both end faces; only when both give an
                        // intersection curve does location become the line joining the midpoints
                        // of the two intersection curves.
                        FaceIntersectionFaceResult result1 = face.Intersect(listSideFace.First(), out line1);
                        FaceIntersectionFaceResult result2 = face.Intersect(listSideFace.Last(), out line2);
                        if (result1 == FaceIntersectionFaceResult.Intersecting
                            && result2 == FaceIntersectionFaceResult.Intersecting
                            && null != line1 && null != line2
                            )
                        {
                            XYZ line1Center = GeometryUtil.MidPoint(line1.GetEndPoint(0), line1.GetEndPoint(1));
                            XYZ line2Center = GeometryUtil.MidPoint(line2.GetEndPoint(0), line2.GetEndPoint(1));
                            Line curve = Line.CreateBound(line1Center, line2Center);
                            location = curve;
                        }
                    }
                }
                // Reaching here the element is reported as normal whether or not location was
                // replaced.
                return false;
            }
            return false;
        }

        //按高度降序排列
        private static int compareFace(PlanarFace left, PlanarFace right)
        {
            // Null faces sort last, and a face with a higher origin Z sorts before a lower one.
            if (null == left)
            {
                return 1;
            }
            if (null == right)
            {
                return -1;
            }

            if (left.Origin.Z < right.Origin.Z)
            {
                return 1;
            }
            return -1;
        }

        public static bool IsAbnormality(Element element, Curve location, ref PlanarFace sectionFace, ref int varyingSectionHeight, bool bFDBeam)
        {
            // Unlike the overload above, location is only read; the outputs are sectionFace and
            // varyingSectionHeight, both written only when false is returned.
            XYZ startTangent = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            XYZ endTangent = location.ComputeDerivatives(location.GetEndParameter(1), false).BasisX;

            List<Solid> listSolid = new List<Solid>();
            List<Mesh> listMesh = new List<Mesh>();

            //获得元素的实体信息，梁的话应该能获得一个实体和若干个网格
            GeometryUtil.GetSolidsAndMeshs(element, ref listSolid, ref listMesh, false);

            //得到一个实体
            if (listSolid.Count != 1)
            {
                // Anything other than exactly one solid is abnormal.
                return true;
            }

            Solid solid = listSolid.ElementAt(0);

            //对实体进行分类
            List<PlanarFace> faces = new List<PlanarFace>();
            // IsBasicSoild fills faces with the six planar faces; any other shape is abnormal.
            if (!IsBasicSoild(solid, ref faces))
            {
                return true;
            }

            List<PlanarFace> listSideFace = new List<PlanarFace>();
            List<PlanarFace> listUnSideFace = new List<PlanarFace>();
            foreach (PlanarFace face in faces)
            {
                if (GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(face), startTangent, 0.05235987755982988) || GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(face), endTangent, 0.05235987755982988))
                {
                    listSideFace.Add(face);
                }
                else
                {
                    listUnSideFace.Add(face);
                }
            }

            // The body must split into exactly two end faces and four faces running along the
            // path.
            if (listSideFace.Count != 2 || listUnSideFace.Count != 4)
            {
                return true;
            }

            // bFDBeam picks the lowest of the four path faces, otherwise the highest, by origin Z;
            // both end faces must be perpendicular to it.
            PlanarFace unSideFace = bFDBeam ? GetBottomPlanarFace(listUnSideFace) : GetTopPlanarFace(listUnSideFace);
            if (!GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(listSideFace.First()), MultiVersionFunctions.GetPlanceFaceNormal(unSideFace)) ||
                 !(GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(listSideFace.Last()), MultiVersionFunctions.GetPlanceFaceNormal(unSideFace))))
            {
                return true;
            }
            int height1 = 0, height2 = 0, width1 = 0, width2 = 0;
            // IsRect fills integer height and width for each end face; both must be rectangles of
            // equal height, while their widths may differ.
            bool bIsRect1 = GeometryUtil.IsRect(listSideFace.First(), ref height1, ref width1);
            bool bIsRect2 = GeometryUtil.IsRect(listSideFace.Last(), ref height2, ref width2);

            if (!bIsRect1 || !bIsRect2 || height1 != height2)
            {
                return true;
            }

            //两个侧面中离location起点较近的那个作为真实截面，另一端的宽度作为变截面高度
            XYZ locationStart = location.GetEndPoint(0);
            double face1DistanceStart = locationStart.DistanceTo(listSideFace.First().Origin);
            double face2DistanceStart = locationStart.DistanceTo(listSideFace.Last().Origin);
            // Example: if the end face nearest the start is 300 wide and the far one 500,
            // sectionFace is the near face and varyingSectionHeight is 500; on a tie the last face
            // is taken.
            if (face1DistanceStart < face2DistanceStart)
            {
                sectionFace = listSideFace.First();
                varyingSectionHeight = width2;
            }
            else
            {
                sectionFace = listSideFace.Last();
                varyingSectionHeight = width1;
            }

            return false;

        }

        public static PlanarFace GetTopPlanarFace(IEnumerable<PlanarFace> listFaces)
        {
            // Picks the face with the greatest origin Z; among equal heights the first one wins,
            // and an empty sequence gives null.
            PlanarFace apex = null;
            double z = double.MinValue;

            foreach (PlanarFace face in listFaces)
            {
                if (face.Origin.Z > z)
                {
                    z = face.Origin.Z;
                    apex = face;
                }
            }

            return apex;
        }

        public static PlanarFace GetBottomPlanarFace(IEnumerable<PlanarFace> listFaces)
        {
            // Picks the lowest origin Z instead, with the first one winning on ties and null for
            // an empty sequence.
            PlanarFace apex = null;
            double z = double.MaxValue;

            foreach (PlanarFace face in listFaces)
            {
                if (face.Origin.Z < z)
                {
                    z = face.Origin.Z;
                    apex = face;
                }
            }

            return apex;
        }

        public static bool IsBasicSoild(Solid solid, ref List<PlanarFace> faces)
        {
            // faces is appended to, not cleared, so callers pass an empty list; after an early
            // false it may already hold some faces.
            if (solid == null)
            {
                return false;
            }

            foreach (Face face in solid.Faces)
            {
                PlanarFace pFace = face as PlanarFace;
                if (null == pFace)
                {
                    return false;
                }
                CurveArray ca = new CurveArray();
                bool bRes = GeometryUtil.GetFaceCurves(pFace, ref ca);
                // A face for which GetFaceCurves returns true rejects the whole solid.
                if (bRes) //还带圆
                {
                    return false;
                }

                faces.Add(pFace);
            }

            // Only a solid with exactly six planar faces passes.
            if (faces.Count != 6)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 判断实体是不是不正常Edo
        /// </summary>
        /// <param name="element"></param>
        /// <param name="actualCurve">路径</param>
        /// <returns></returns>
        public static bool IsNonLinearEdoAbnormal(Element element,
            ref Curve actualCurve, ref PlanarFace sectionFace
          , bool isStripFD = false
          )
        {
            //修改为判断面积
            List<Solid> listSolid = new List<Solid>();
            List<Mesh> listMesh = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref listSolid, ref listMesh, false);
            // Exactly one solid forming a six-face planar body is required before the faces are
            // grouped.
            if (1 != listSolid.Count)
            {
                return true;
            }

            Solid solid = listSolid.ElementAt(0);

            List<PlanarFace> faces = new List<PlanarFace>();
            if (!IsBasicSoild(solid, ref faces))
            {
                return true;
            }

            //截面的面积应当与侧面面积大约相等
            Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> facesGroup = new Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>>();
            // SetFacesGroup removes paired faces from faces as it goes; an exception inside it
            // makes it return false, which is treated as abnormal.
            bool bRes = SetFacesGroup(faces, facesGroup);
            if (!bRes)
            {
                return true;
            }

            // Three pairs are needed: key 0 for the pair whose normal is not perpendicular to Z,
            // and keys 1 and 2 for two vertical pairs.
            if (facesGroup.Count != 3)
            {
                return true;
            }

            // Of the two vertical pairs, the one whose second face has the smaller area is the
            // section pair; e.g. areas 2.0 and 1.5 choose key 2, and equal areas keep key 1.
            int sectionIndex = 1;
            double side1Area = facesGroup[1].Value.Area;
            double side2Area = facesGroup[2].Value.Area;
            if (side1Area > side2Area)
            {
                sectionIndex = 2;
            }

            //获得横截面
            XYZ stPoint = GeometryUtil.GetTopEdgeCenter(facesGroup[sectionIndex].Key);
            XYZ endPoint = GeometryUtil.GetTopEdgeCenter(facesGroup[sectionIndex].Value);
            // Strip footings take the bottom edge centres instead of the top ones.
            if (isStripFD)
            {
                stPoint = GeometryUtil.GetBottomEdgeCenter(facesGroup[sectionIndex].Key);
                endPoint = GeometryUtil.GetBottomEdgeCenter(facesGroup[sectionIndex].Value);
            }
            // The path becomes the straight line between the edge centres of the two faces in the
            // section pair, and the pair's first face becomes sectionFace; a null centre is
            // abnormal and leaves both refs unchanged.
            if (null != stPoint && null != endPoint)
            {
                Line line = Line.CreateBound(stPoint, endPoint);
                actualCurve = line;
                sectionFace = facesGroup[sectionIndex].Key;
            }
            else
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 判断实体是不是不正常Edo
        /// </summary>
        /// <param name="element"></param>
        /// <param name="bFDBeam">判断FD梁还是楼梯板</param>
        /// <returns></returns>
        public static bool IsNonLinearEdoAbnormal(Element element, LineEdoProperty edoProperty, bool bFDBeam)
        {
            // 修改为判断面积
            List<Solid> listSolid = new List<Solid>();
            List<Mesh> listMesh = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref listSolid, ref listMesh, false);

            if (1 != listSolid.Count)
            {
                return true;
            }

            Solid solid = listSolid.ElementAt(0);

            List<PlanarFace> faces = new List<PlanarFace>();
            if (!IsBasicSoild(solid, ref faces))
            {
                return true;
            }

            // 截面的面积应当与侧面面积大约相等
            Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> facesGroup = new Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>>();
            // SetFacesGroupEx pairs faces on parallel normals alone, without the area match used
            // by SetFacesGroup.
            bool bRes = SetFacesGroupEx(faces, facesGroup);
            if (!bRes)
            {
                return true;
            }

            if (3 != facesGroup.Count)
            {
                return true;
            }

            // All three groups, key 0 included, compete here: the one whose second face has the
            // smallest area is the section pair, and ties keep the first key visited.
            int sectionIndex = 1;
            double currArea = double.MaxValue;
            foreach (int groupKey in facesGroup.Keys)
            {
                if (facesGroup[groupKey].Value.Area < currArea)
                {
                    currArea = facesGroup[groupKey].Value.Area;
                    sectionIndex = groupKey;
                }
            }

            // 判断侧立
            edoProperty.SectionFace = facesGroup[sectionIndex].Key;
            // The pair's first face is written to edoProperty.SectionFace before any check, so it
            // stays set even when true is returned later; the second face marks the far end.
            PlanarFace sideFace = facesGroup[sectionIndex].Value;
            // Cast<PlanarFace> requires every face from FaceUtils.GetElementFaces to be planar.
            List<PlanarFace> candidateFaces = FaceUtils.GetElementFaces(element).Cast<PlanarFace>().ToList();

            // The section must be perpendicular to the element's lowest face, but a failure here
            // returns true only for an FD beam.
            if (!GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(GetBottomPlanarFace(candidateFaces)),
                MultiVersionFunctions.GetPlanceFaceNormal(edoProperty.SectionFace)))
            {
                if (bFDBeam)
                {
                    return true;
                }
            }
            // The top-face test applies only when bFDBeam is false.
            if (!GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(GetTopPlanarFace(candidateFaces)),
                MultiVersionFunctions.GetPlanceFaceNormal(edoProperty.SectionFace)) && bFDBeam == false)  // 对梯板, 只需侧立面是底面即可
            {
                return true;
            }

            // 获得横截面
            XYZ stPoint = GeometryUtil.GetTopEdgeCenter(edoProperty.SectionFace);
            XYZ endPoint_tmp = GeometryUtil.GetTopEdgeCenter(sideFace);
            // The end point keeps the far face's X and Y but takes the start point's Z, so the
            // path is level at the height of the section's top edge centre.
            XYZ endPoint = (null != stPoint && null != endPoint_tmp) ? new XYZ(endPoint_tmp.X, endPoint_tmp.Y, stPoint.Z) : null;

            if (null != stPoint && null != endPoint)
            {
                Line line = Line.CreateBound(stPoint, endPoint);
                // ActualCurve is set before the rectangle test, so it stays set even if that test
                // then returns true.
                edoProperty.ActualCurve = line;

                int nWidth1 = 0, nWidth2 = 0, nHeight1 = 0, nHeight2 = 0;
                bool bLeft = RevitGeometryUtil.GeometryUtil.IsRect(edoProperty.SectionFace, ref nHeight1, ref nWidth1);
                bool bRight = RevitGeometryUtil.GeometryUtil.IsRect(sideFace, ref nHeight2, ref nWidth2);

                // Both faces must be rectangles of equal integer height, and the far face's width
                // becomes VaryingSectionHeight; e.g. heights 600 and 600 with a far width of 400
                // give 400.
                if (!bLeft || !bRight || nHeight1 != nHeight2)
                {
                    return true;
                }
                edoProperty.VaryingSectionHeight = nWidth2;
            }
            else
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///  在所有平面中找到可以根据长方形关系作为截面的平面
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        private static bool SetFacesGroup(List<PlanarFace> faces, Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> group)
        {
            // Faces pair when their normals are parallel and CompareValue reports equal areas. A
            // pair whose first normal is perpendicular to world Z goes to key 1, or to key 2 once
            // key 1 is taken, with later vertical pairs overwriting key 2; any other pair
            // overwrites key 0.
            try
            {
                //预期两两面积相等成对出
                for (int i = faces.Count - 1; i >= 0; --i)
                {
                    PlanarFace face = faces[i];
                    for (int j = faces.Count - 2; j >= 0; --j)
                    {
                        PlanarFace pair_face = faces[j];

                        if (GeometryUtil.IsParallel(
                            MultiVersionFunctions.GetPlanceFaceNormal(face),
                            MultiVersionFunctions.GetPlanceFaceNormal(pair_face), 0.05235987755982988)
                            && MathUtil.CompareValue(face.Area, pair_face.Area) == 0)
                        {
                            KeyValuePair<PlanarFace, PlanarFace> pair = new KeyValuePair<PlanarFace, PlanarFace>(face, pair_face);
                            if (GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(face),
                                XYZ.BasisZ))
                            {
                                if (group.ContainsKey(1))
                                {
                                    group[2] = pair;
                                }
                                else
                                {
                                    group[1] = pair;
                                }

                            }
                            else
                            {
                                group[0] = pair;
                            }

                            // Matched faces are removed from the caller's list and i is stepped
                            // down once more because two entries are gone; any exception in the
                            // loops is caught and reported as false.
                            faces.Remove(face);
                            faces.Remove(pair_face);
                            --i;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 在所有平面中找到可以根据长方形关系作为截面的平面
        /// </summary>
        /// <param name="faces"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public static bool SetFacesGroupEx(List<PlanarFace> faces, Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> group)
        {
            try
            {
                // Same walk and key scheme as SetFacesGroup, but faces pair on parallel normals
                // alone, so faces of different sizes can form a group.
                for (int i = faces.Count - 1; i >= 0; --i)
                {
                    PlanarFace face = faces[i];
                    for (int j = faces.Count - 2; j >= 0; --j)
                    {
                        PlanarFace otherFace = faces[j];

                        // 判断立面
                        if (GeometryUtil.IsParallel(
                            MultiVersionFunctions.GetPlanceFaceNormal(face),
                            MultiVersionFunctions.GetPlanceFaceNormal(otherFace), 0.05235987755982988))
                        {
                            KeyValuePair<PlanarFace, PlanarFace> pair = new KeyValuePair<PlanarFace, PlanarFace>(face, otherFace);
                            if (GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(face),
                                XYZ.BasisZ))
                            {
                                if (group.ContainsKey(1))
                                {
                                    group[2] = pair;
                                }
                                else
                                {
                                    group[1] = pair;
                                }

                            }
                            else
                            {
                                group[0] = pair;
                            }

                            // As in SetFacesGroup, the caller's list shrinks as pairs are found.
                            faces.Remove(face);
                            faces.Remove(otherFace);
                            --i;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void GroupByPair(List<PlanarFace> faces, Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> group)
        {
            // 预期两两面积相等成对出
            for (int i = faces.Count - 1; i >= 0; --i)
            {
                // Only pairs with parallel normals that are also perpendicular to world Z are
                // grouped, with no area check and no exception handling.
                PlanarFace face = faces[i];
                for (int j = faces.Count - 2; j >= 0; --j)
                {
                    PlanarFace pair_face = faces[j];

                    if (GeometryUtil.IsParallel(
                        MultiVersionFunctions.GetPlanceFaceNormal(face),
                        MultiVersionFunctions.GetPlanceFaceNormal(pair_face), 0.05235987755982988)
                        && GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(face),
                        XYZ.BasisZ))
                    {
                        KeyValuePair<PlanarFace, PlanarFace> pair = new KeyValuePair<PlanarFace, PlanarFace>(face, pair_face);

                        // The first pair found goes to key 0 and every later one overwrites key 1.
                        if (group.Count == 0)
                        {
                            group[0] = pair;
                        }
                        else
                        {
                            group[1] = pair;
                        }

                        faces.Remove(face);
                        faces.Remove(pair_face);
                        --i;
                        // The break ends the inner search once face has a partner, moving on to
                        // the next i.
                        break;
                    }
                }
            }

        }

        #endregion

        //加腋
        public static bool IsBeamHaunching(Element element, ref int nHaunchingLength, ref int nHaunchingWidth)
        {
            // Any exception during the analysis, such as a cast of a non-planar face below,
            // returns false.
            try
            {
                //多于一个实体时梁可能有加腋
                List<Solid> listSolid = new List<Solid>();
                List<Mesh> listMesh = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref listSolid, ref listMesh, false);

                // A single solid means no haunch. With no solids at all, ms stays null, nothing is
                // removed and the split list is empty, so the count check below returns false.
                if (listSolid.Count == 1)
                {
                    return false;
                }

                //求最大的实体
                Solid ms = null;
                double maxV = double.MinValue;
                foreach (Solid s in listSolid)
                {
                    if (s.Volume > maxV)
                    {
                        maxV = s.Volume;
                        ms = s;
                    }
                }

                // The largest solid is taken as the beam body; the remaining solids are split into
                // separate volumes, which must yield one or two pieces.
                listSolid.Remove(ms);

                //打散实体
                List<Solid> newListSolid = new List<Solid>();
                foreach (Solid solid in listSolid)
                {
                    newListSolid.AddRange(SolidUtils.SplitVolumes(solid));
                }

                if (newListSolid.Count > 2 || newListSolid.Count < 1)//打散后只能为一个或两个
                {
                    return false;
                }

                // Two pieces must have volumes within 0.01 of each other; only the first piece is
                // examined further.
                if (newListSolid.Count == 2 && Math.Abs(newListSolid[0].Volume - newListSolid[1].Volume) > 0.01)
                {
                    return false;
                }

                //加腋实体只由平面构成
                List<PlanarFace> planarList = newListSolid[0].Faces.Cast<PlanarFace>().ToList();

                //加腋实体为5个平面
                if (planarList.Count != 5)
                {
                    return false;
                }

                // The upper face is the first face whose normal Z is within 1e-6 of 1, i.e. facing
                // straight up; if there is none, FirstOrDefault yields null.
                PlanarFace upperFace = planarList.FirstOrDefault(face => MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 1, 1e-6));

                //平面加腋实体面积等于实体侧面加腋投影面积
                int nUpperWidth = 0;
                int nUpperHgiht = 0;
                // IsRect writes into nUpperWidth and then nUpperHgiht in argument order, and the
                // second of these becomes nHaunchingLength.
                if (!GeometryUtil.IsRect(upperFace, ref nUpperWidth, ref nUpperHgiht))
                {
                    return false;
                }

                int nSideWidth = 0;
                int nSideHeight = 0;
                PlanarFace baseFace = null;
                // Sides are faces with a horizontal normal. Where runs lazily inside the foreach,
                // so each IsRect call overwrites nSideWidth and nSideHeight; after the loop they
                // hold the values from the last side tested, and baseFace is the last side that
                // passed.
                List<PlanarFace> sides = planarList.Where(face => MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 0, 1e-6)).ToList();
                foreach (PlanarFace side in sides.Where(face => GeometryUtil.IsRect(face, ref nSideWidth, ref nSideHeight)))
                {
                    baseFace = side;
                }

                if (null == baseFace)
                {
                    return false;
                }

                // Both outputs are written only on success; every false path leaves the caller's
                // values unchanged.
                nHaunchingLength = nUpperHgiht;
                nHaunchingWidth = nSideHeight;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool GetElevation(Curve curve, ref double topElevation, ref double bottomElevation)
        {

            // A null curve returns false and leaves both refs unchanged.
            bool isOK = false;
            if (null != curve)
            {
                // The start point's Z becomes topElevation and the end point's Z bottomElevation,
                // with no check of which is higher.
                XYZ topPnt = curve.GetEndPoint(0);
                XYZ bottomPnt = curve.GetEndPoint(1);
                // Each Z is converted to millimetres and divided by 1000; e.g. a Z that converts
                // to 3500 mm gives 3.5.
                topElevation = UnitConverter.CovertFromAPI(topPnt.Z, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                bottomElevation = UnitConverter.CovertFromAPI(bottomPnt.Z, DisplayUnitType.DUT_MILLIMETERS) / 1000;
                isOK = true;
            }
            return isOK;
        }
    }
}
