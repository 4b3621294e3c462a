/*
 * Static helpers that turn Revit beam, lintel and strip elements into export data: lintel
 * clearances beside an opening, the opening that hosts a lintel, a location line corrected for end
 * extensions and instance transforms, section profiles flattened into a face-aligned plane, and
 * solid-geometry tests for varying sections, haunches and single-line edge members. The class has
 * no fields, so each call reads the element, its parameters or its solids afresh. The geometry
 * checks share one pipeline: GetSolidsAndMeshs, then IsBasicSoild for a six-faced planar box, then
 * face pairing or parallel and perpendicular tests against the location tangent. IsParamSetChanged
 * and IsInstanceOffseted write to instance parameters, so a Revit transaction must be open when
 * they run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.AutoCAD.Geometry;
using NORMERIXRevitAPI;
using Revit2GFCModel;
using RevitGeometryUtil;
using Revit2GFCCore;

namespace Revit2GFCOperation
{
    public class DORLETORBeamOperation
    {
        //获取门窗上方梁的尺寸信息
        public static void GetLintelInWallInfo(double width, XYZ pt, Curve curve, ref double dStLength, ref double dEndLength)
        {
            // Project drops pt onto the curve, and both distances run from the curve's end points
            // to that foot point, so on a straight wall they are the lengths on each side of the
            // opening centre.
            XYZ project = curve.Project(pt).XYZPoint;
            //起点
            dStLength = curve.GetEndPoint(0).DistanceTo(project) * 304.8 - width / 2;
            //端点
            dEndLength = curve.GetEndPoint(1).DistanceTo(project) * 304.8 - width / 2;

            // When the opening reaches past an end of the curve the subtraction goes negative, and
            // clamping keeps both lengths at zero or above.
            if (dStLength < 0)
                dStLength = 0;
            if (dEndLength < 0)
                dEndLength = 0;
        }

        //获取梁所承载的构建对象
        public static Element GetLintelBeamHost(Element element, RevitData data)
        {
            // Only elements tagged as doors, windows or wall openings are candidate hosts. With
            // none in the data there is nothing to test, so null is returned.
            List<Element> elementList = data.FilterElementByNORMERIXType("门", "窗", "墙洞");
            IList<ElementId> elementIdList = new List<ElementId>();
            foreach (var el in elementList)
            {
                elementIdList.Add(el.Id);
            }
            if (elementIdList.Count == 0)
                return null;

            // The collector is limited to the candidate ids, so the bounding-box filter below runs
            // only over openings and not over the whole document.
            FilteredElementCollector collector = new FilteredElementCollector(data.Document, elementIdList);
            //使用外围框
            var boundingBoxXYZ = element.get_BoundingBox(null);
            if (null == boundingBoxXYZ)
                return null;

            Outline outLine = new Outline(boundingBoxXYZ.Min, boundingBoxXYZ.Max);
            // BoundingBoxIntersectsFilter keeps elements whose boxes overlap or touch the outline,
            // so neighbouring openings can pass as well.
            BoundingBoxIntersectsFilter boxIntersectsFilter = new BoundingBoxIntersectsFilter(outLine);
            collector.WherePasses(boxIntersectsFilter);
            IList<Element> elements = collector.ToElements();
            if (elements == null || elements.Count == 0)
                return null;

            // A single overlapping opening is returned directly, without the height test.
            if (elements.Count == 1)
                return elements[0];

            //后回退查找最近的父构件
            List<Element> tempElments = new List<Element>();


            // When several boxes overlap, only openings whose box bottom lies below the element's
            // box bottom are kept, that is, openings the element sits above.
            foreach (var lin in elements)
            {
                var bounding = lin.get_BoundingBox(null);

                //3.8版本修改墙洞被识别为过梁  刷墙时前回退到最上层，门窗等放墙上、过梁等也放墙上。
                if (bounding.Min.Z < boundingBoxXYZ.Min.Z)
                    tempElments.Add(lin);
            }
            // If no opening passes the height test the list is empty, the search below finds
            // nothing and null is returned.
            if (tempElments.Count == 1)
                return tempElments[0];

            //找最近的返回
            double minLength = double.MaxValue;
            Element closeItem = null;
            // Picks the survivor whose box centre is closest to the element's box centre. The
            // comparison is strict, so on equal distances the earlier candidate wins.
            foreach (var eleHost in tempElments)
            {
                var bounding = eleHost.get_BoundingBox(null);
                //计算距离
                var length = GeometryUtil.MidPoint(boundingBoxXYZ.Max, boundingBoxXYZ.Min)
                    .DistanceTo(GeometryUtil.MidPoint(bounding.Max, bounding.Min));
                if (length < minLength)
                {
                    closeItem = eleHost;
                    minLength = length;
                }
            }
            return closeItem;
        }

        //获取梁所承载的构建对象
        public static Element GetLintelBeamHost(Element element, List<RevitData> listData)
        {
            // This overload spans several data sets and searches each of them for the same three
            // types.
            string[] array = { "门", "窗", "墙洞" };
            List<Element> elementList = new List<Element>();


            foreach (var data in listData)
            {
                elementList.AddRange(data.FilterElementByNORMERIXType_All(array));
            }

            IList<ElementId> elementIdList = new List<ElementId>();
            foreach (var el in elementList)
            {
                elementIdList.Add(el.Id);
            }
            // With no door, window or wall opening in any data set, it returns before asking for
            // parent relations.
            if (elementIdList.Count == 0)
                return null;

            //使用外围框
            var boundingBoxXYZ = element.get_BoundingBox(null);
            if (null == boundingBoxXYZ)
                return null;

            //后回退查找最近的父构件
            var elements = RevitController.GetParentRelation( element,listData,array);
            // The candidates come from RevitController.GetParentRelation with the same type names,
            // not from a bounding-box collector. The steps below match the single-document
            // overload.
            if (elements==null || elements.Count == 0)
                return null;

            if (elements.Count == 1)
                return elements[0];

            //后回退查找最近的父构件
            List<Element> tempElments = new List<Element>();

            // Same height rule as the other overload: keep openings whose box bottom is lower than
            // the element's.
            foreach (var lin in elements)
            {
                var bounding = lin.get_BoundingBox(null);

                //3.8版本修改墙洞被识别为过梁  刷墙时前回退到最上层，门窗等放墙上、过梁等也放墙上。
                if (bounding.Min.Z < boundingBoxXYZ.Min.Z)
                    tempElments.Add(lin);
            }

            // One survivor is returned as it is. With zero survivors the nearest-centre search
            // yields null.
            if (tempElments.Count == 1)
                return tempElments[0];

            //找最近的返回
            double minLength = double.MaxValue;
            Element closeItem = null;
            // Chooses the survivor whose box centre is nearest the element's box centre. On equal
            // distances the earlier one is kept.
            foreach (var eleHost in tempElments)
            {
                var bounding = eleHost.get_BoundingBox(null);
                //计算距离
                var length = GeometryUtil.MidPoint(boundingBoxXYZ.Max, boundingBoxXYZ.Min)
                    .DistanceTo(GeometryUtil.MidPoint(bounding.Max, bounding.Min));
                if (length < minLength)
                {
                    closeItem = eleHost;
                    minLength = length;
                }
            }
            return closeItem;
        }

        //获取构件实例的偏移参数是否改变
        public static bool IsParamSetChanged(FamilyInstance instance, BuiltInParameter yJustificationParamName, BuiltInParameter yOffsetValueParamName, BuiltInParameter zJustificationParamName, BuiltInParameter zOffsetValueParamName)
        {
            // Forces Y justification to 2 and Z justification to 0 and sets both offsets to zero.
            // The result tells whether any of the four parameters held a different value
            // beforehand. A parameter the instance lacks is skipped.
            bool result = false;

            Parameter yJustificationParam = instance.get_Parameter(yJustificationParamName);
            if ((null != yJustificationParam) && (2 != yJustificationParam.AsInteger()))
            {
                result = true;
                yJustificationParam.Set(2);
            }

            Parameter yOffsetValueParam = instance.get_Parameter(yOffsetValueParamName);
            // Offsets below 1e-6 internal units count as zero already, so floating-point noise is
            // not written back.
            if ((yOffsetValueParam != null) && (Math.Abs(yOffsetValueParam.AsDouble()) >= 0.000001))
            {
                result = true;
                yOffsetValueParam.Set(0);
            }

            Parameter zJustificationParam = instance.get_Parameter(zJustificationParamName);
            if ((null != zJustificationParam) && (0 != zJustificationParam.AsInteger()))
            {
                result = true;
                zJustificationParam.Set(0);
            }

            Parameter zOffsetValueParam = instance.get_Parameter(zOffsetValueParamName);
            if ((zOffsetValueParam != null) && (Math.Abs(zOffsetValueParam.AsDouble()) >= 0.000001))
            {
                result = true;
                zOffsetValueParam.Set(0);
            }

            return result;
        }
        /// <summary>
        /// The keep-out offset type decides which parameters are reset. A value of 0 resets the
        /// plain Y/Z justification and offset parameters. Any other value resets both the OLD and
        /// the NEW top/bottom offset and inset sets. When the type parameter is absent the method
        /// returns false without writing anything.
        /// </summary>
        public static bool IsInstanceOffseted(FamilyInstance instance)
        {
            Parameter spacingOffsetParam = instance.get_Parameter(BuiltInParameter.STRUCTURAL_SPACING_KEPTOUT_OFFSET_TYPE);
            if (null == spacingOffsetParam)
                return false;

            bool result = false;
            if (0 == spacingOffsetParam.AsInteger())
            {
                // This instance don't have geometry offsets.
                result = IsParamSetChanged(instance, BuiltInParameter.STRUCTURAL_LOCATION_Y_JUSTIFICATION, BuiltInParameter.STRUCTURAL_LOCATION_Y_OFFSET_VALUE, BuiltInParameter.STRUCTURAL_LOCATION_Z_JUSTIFICATION, BuiltInParameter.STRUCTURAL_LOCATION_Z_OFFSET_VALUE);//Reset parameter; 
            }
            else
            {
                // This instance has geometry offsets.

                result = IsParamSetChanged(instance, BuiltInParameter.STRUCTURAL_SPACING_KEPTOUT_OLD_YTOP_HEIGHT_OFFSET_PARAM, BuiltInParameter.STRUCTURAL_SPACING_KEPTOUT_OLD_YTOP_INSET_PARAM, BuiltInParameter.STRUCTURAL_SPACING_KEPTOUT_OLD_BOTTOM_HEIGHT_OFFSET_PARAM, BuiltInParameter.STRUCTURAL_SPACING_KEPTOUT_OLD_BOTTOM_INSET_PARAM);//Reset parameter;

                // IsParamSetChanged stands before "|| result", so the NEW set is reset even when
                // the OLD set already changed. Swapping the operands would short-circuit and skip
                // it.
                result = IsParamSetChanged(instance, BuiltInParameter.STRUCTURAL_SPACING_KEPTOUT_NEW_YTOP_HEIGHT_OFFSET_PARAM, BuiltInParameter.STRUCTURAL_SPACING_KEPTOUT_NEW_YTOP_INSET_PARAM, BuiltInParameter.STRUCTURAL_SPACING_KEPTOUT_NEW_BOTTOM_HEIGHT_OFFSET_PARAM, BuiltInParameter.STRUCTURAL_SPACING_KEPTOUT_NEW_BOTTOM_INSET_PARAM) || result;//Reset parameter;
            }

            return result;
        }
        //获取梁真实定位曲线，规避梁定位线校正产生的问题
        // 规避修剪参照导致的梁定位曲线和真实的路径信息不一致，比如某个梁在顶部梁链接中做了修剪，这导致导出的梁的定位线被修剪了，
        // 因此导出的梁结构信息中的定位线长度并不等于构件实际长度（比如这个梁的的路径长度 83， 它的定位线长度是 82.94 ，这导致导出BIM的处理模型和发图的时候出现端部不对其的情况）
        // 通过修复方式进行
        public static Curve GetActualLocationCurve(Dictionary<int, InstanceTransformInfo> transformInfos, Element element)
        {
            // Returns null when the element has no curve-based location. Otherwise it returns the
            // location extended by the end extensions and, when transform data exists, re-placed
            // by those transforms.
            Curve curveResult = null;
            Curve location = null;
            if (null != element.Location)
            {
                LocationCurve locationCurve = element.Location as LocationCurve;
                if (null != locationCurve)
                {
                    // The curve is cloned, so the extension and the transforms below never change
                    // the element's own location curve.
                    location = locationCurve.Curve.Clone();
                }
            }
            //获取偏移值
            if (null != location)
            {
                
                // End extensions are read only when stored as doubles. An absent parameter or
                // another storage type leaves the offset at 0, which means no extension.
                Parameter paraStOffset = element.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END0_EXTENSION);
                double stOffset = 0;
                if (null != paraStOffset)
                {
                    if (paraStOffset.StorageType == StorageType.Double)
                        stOffset = paraStOffset.AsDouble();
                }

                Parameter paraEndOffset = element.get_Parameter(BuiltInParameter.STRUCTURAL_BEAM_END1_EXTENSION);
                double endOffset = 0;
                if (null != paraEndOffset)
                {
                    if (paraEndOffset.StorageType == StorageType.Double)
                        endOffset = paraEndOffset.AsDouble();
                }
                // Only straight lines are extended; arcs and other curves keep their location
                // geometry.
                if (location is Line)
                {
                    Line line = location as Line;
                    // The unit direction from start to end lets the offsets act as lengths along
                    // the beam. Example: the line (0,0,0)–(10,0,0) with start extension 0.5 and
                    // end extension 0.2 becomes (−0.5,0,0)–(10.2,0,0).
                    XYZ vector = line.GetEndPoint(1) - line.GetEndPoint(0);
                    vector = vector.Normalize();

                    //修正偏移
                    var st = line.GetEndPoint(0) - vector * stOffset;
                    var end = line.GetEndPoint(1) + vector * endOffset;

                    location = Line.CreateBound(st, end);
                }

                // Without transform data the extended line is returned as it is.
                if (null == transformInfos)
                    return location;

                // Entries are keyed by the integer value of the element id. The curve is first
                // taken back through the inverse of PreOffsetMat and then placed with
                // PosOffsetMat.
                if (transformInfos.ContainsKey(element.Id.IntegerValue))
                {
                    Transform offsetMat = transformInfos[element.Id.IntegerValue].PreOffsetMat;
                    Transform offsetMat1 = transformInfos[element.Id.IntegerValue].PosOffsetMat;
                    curveResult = location.CreateTransformed(offsetMat.Inverse).CreateTransformed(offsetMat1);
                }
                //修正探伤BUG： 当实例坐标系矩阵变换为Identity时，CreateTranformed得到的Curve和原始的曲线近似相等，但并非完全相同。 导致后续判断curve是否和另外一个曲线相等是判断为False. 
                //在此做修正
                if (null == curveResult)
                { curveResult = location; }

            }

            return curveResult;
        }

        /// <summary>
        /// Measures counterclockwise angles about refDirection, from 0 up to 2π, between
        /// centre→start and centre→mid and between centre→start and centre→end. An end angle
        /// smaller than the mid angle means the curve sweeps the other way. Example: mid at 270°
        /// and end at 180° give 180 &lt; 270, so the result is true. A half arc with mid at 90° and
        /// end at 180° gives false.
        /// </summary>
        public static bool IsCurveClockwise(Curve curve, XYZ center, XYZ refDirection)
        {
            bool result = false;
            XYZ start = curve.GetEndPoint(0);
            // Normalized parameter 0.5 is the curve's midpoint. It settles the sweep direction,
            // which the start and end points alone cannot.
            XYZ mid = curve.Evaluate(0.5, false);
            XYZ end = curve.GetEndPoint(1);
            XYZ centerToStart = start - center;
            XYZ centerToMid = mid - center;
            XYZ centerToEnd = end - center;

            double startMidRotation = centerToStart.AngleOnPlaneTo(centerToMid, refDirection);
            double startEndRotation = centerToStart.AngleOnPlaneTo(centerToEnd, refDirection);

            if (startEndRotation < startMidRotation)
            {
                result = true;
            }
            return result;
        }
        
        /// <summary>
        /// Builds new loops in which each curve is reversed through
        /// MultiVersionFunctions.ReverseCurve and appended in the source loop's order. The count
        /// and order of the loops match the input.
        /// </summary>
        public static List<CurveLoop> ReverseCurves(List<CurveLoop> listLoops)
        {
            List<CurveLoop> newLoops = new List<CurveLoop>();
            foreach (var loop in listLoops)
            {
                CurveLoop newLoop = new CurveLoop();
                foreach (var curve in loop)
                {
                    Curve newCurve = MultiVersionFunctions.ReverseCurve(curve);
                    newLoop.Append(newCurve);
                }
                newLoops.Add(newLoop);
            }
            return newLoops;
        }

        //获取在某个方向变换为矩阵
        public static Transform GetFaceProjectionMatrix(PlanarFace face, Curve location)
        {
            // The frame sits at the face origin and uses the face normal as its Z axis. Through
            // the returned transform, face points end up at Z ≈ 0 with their in-plane coordinates
            // in X and Y.
            XYZ main = face.Origin;
            XYZ faceDirZ = MultiVersionFunctions.GetPlanceFaceNormal(face).Normalize();
            XYZ curveVectorX = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            // The dot-product test flips the normal whenever it points along the curve's start
            // tangent, so the frame's Z axis never points along the beam direction. Example: if
            // tangent·normal = 0.8, the normal is negated.
            if (curveVectorX.DotProduct(faceDirZ) > curveVectorX.DotProduct(-faceDirZ))
                faceDirZ = -faceDirZ;

            // The source axes are X = world Z × normal, Y = world Z and Z = normal. Mapping them
            // onto the world axes at the origin makes world vertical the section's Y axis.
            Matrix3d matcovert = Matrix3d.AlignCoordinateSystem(GeometryConverter.ToCadPoint3d(main), Vector3d.ZAxis.CrossProduct(GeometryConverter.ToCadVector3d(faceDirZ)), Vector3d.ZAxis, GeometryConverter.ToCadVector3d(faceDirZ),
                                       Point3d.Origin, new Vector3d(1, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1));
            return GeometryConverter.ToRvtMatrix3d(matcovert);

        }
        /// <summary>
        /// Same construction as the face overload, but the caller supplies the origin and the
        /// normal. The normal is used without being normalized.
        /// </summary>
        public static Transform GetFaceProjectionMatrix(XYZ origin, XYZ normal, Curve location)
        {
            XYZ main = origin;
            XYZ faceDirZ = normal;
            XYZ curveVectorX = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            if (curveVectorX.DotProduct(faceDirZ) > curveVectorX.DotProduct(-faceDirZ))
                faceDirZ = -faceDirZ;

            Matrix3d matcovert = Matrix3d.AlignCoordinateSystem(GeometryConverter.ToCadPoint3d(main), Vector3d.ZAxis.CrossProduct(GeometryConverter.ToCadVector3d(faceDirZ)), Vector3d.ZAxis, GeometryConverter.ToCadVector3d(faceDirZ),
                                       Point3d.Origin, new Vector3d(1, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1));
            return GeometryConverter.ToRvtMatrix3d(matcovert);
        }

        /// <summary>
        /// Variant with X and Y swapped: X = world Z and Y = world Z × normal.
        /// </summary>
        public static Transform GetFaceProjectionMatrix_Ex(PlanarFace face, Curve location)
        {
            XYZ main = face.Origin;
            XYZ faceDirZ = MultiVersionFunctions.GetPlanceFaceNormal(face).Normalize();
            //如果平面的法方向与z轴平行，则不需要矩阵变换
            if (faceDirZ.IsAlmostEqualTo(new XYZ(0, 0, 1)) || faceDirZ.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                return Transform.Identity;

            // Reached only for faces that are not horizontal. For faces with a normal of ±Z, the
            // cross product with Z would be a zero vector, which is why Identity is returned
            // above.
            XYZ curveVectorX = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            if (curveVectorX.DotProduct(faceDirZ) > curveVectorX.DotProduct(-faceDirZ))
                faceDirZ = -faceDirZ;

            // The source axes are X = world Z, Y = world Z × normal and Z = normal, mapped onto
            // world X, Y and Z at the origin.
            Matrix3d matcovert = Matrix3d.AlignCoordinateSystem(GeometryConverter.ToCadPoint3d(main), Vector3d.ZAxis, Vector3d.ZAxis.CrossProduct(GeometryConverter.ToCadVector3d(faceDirZ)), GeometryConverter.ToCadVector3d(faceDirZ),
                                       Point3d.Origin, new Vector3d(1, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1));
            return GeometryConverter.ToRvtMatrix3d(matcovert);

        }

        /// <summary>
        /// Returns null for a null face. The subtype records the shape: RectSection with width and
        /// height, CircleSection with the radius of a single arc, otherwise a plain PolySection.
        /// All three get the same edges and UV boundary.
        /// </summary>
        public static PolySection GetSectionByFace(PlanarFace face, Curve location)
        {
            PolySection result = null;

            if (null != face)
            {
                //获取面环
                CurveArray curvearray = new CurveArray();
                // The return value of GetFaceCurves decides whether the collected curves are used
                // directly. When it returns false, they are merged with CombainLoop first.
                var ret = GeometryUtil.GetFaceCurves(face, ref curvearray);
                CurveArray outArray = null;
                //判断是否合并为线
                if (!ret)
                {
                    outArray = GeometryUtil.CombainLoop(curvearray);
                }
                else
                {
                    outArray = curvearray;
                }

                //获取是否为矩形
                double width = 0;
                double height = 0;
                // The width and height that IsStrictRect reports go into the RectSection only when
                // it returns true.
                if (GeometryUtil.IsStrictRect(outArray, ref width, ref height))
                {
                    result = new RectSection() { Width = width, Height = height };
                }
                else if ((outArray.Size == 1) && (outArray[0] is Arc))
                {
                    // A single arc edge is treated as a circular section, and only its radius is
                    // kept.
                    Arc arc = outArray[0] as Arc;
                    result = new CircleSection() { Radius = arc.Radius };

                }
                else
                {
                    result = new PolySection();
                }

                //获取矩阵变换 
                Transform matrix = GetFaceProjectionMatrix(face, location);

                //变换跨坐标系
                List<List<UV>> boundaryUVs = new List<List<UV>>();

                // Each edge is moved into the face frame and tessellated. Dropping Z after the
                // transform leaves 2D section coordinates, one UV list per edge, in edge order.
                foreach (Curve curve in outArray)
                {
                    List<UV> boundaryUV = new List<UV>();
                    foreach (XYZ point in curve.CreateTransformed(matrix).Tessellate())
                    {
                        UV uv = new UV(point.X, point.Y);
                        boundaryUV.Add(uv);
                    }
                    boundaryUVs.Add(boundaryUV);
                }

                // Edges keep the original model-space curves, while BoundaryUV holds the flattened
                // points.
                result.Edges = outArray;
                result.BoundaryUV = boundaryUVs;
            }

            return result;
        }


        /// <summary>
        /// Orders faces by descending Origin.Z and puts nulls last. It never returns 0: equal
        /// heights give −1, so equal faces have no fixed order.
        /// </summary>
        private static int compareFace(PlanarFace left, PlanarFace right)
        {
            //根据面的高度排序
            if (null == left)
                return 1;
            if (null == right)
                return -1;

            if (left.Origin.Z < right.Origin.Z)
                return 1;
            else
                return -1;
        }

        //判断梁是否为变截面
        public static bool IsAbnormality(Element element, Curve location, ref PlanarFace sectionFace, ref int varyingSectionHeight, bool bFDBeam)
        {
            //判断是否为变截面将GetAbnormality替换
            bool result = true;


            // Tangent vectors (first derivatives) at both end parameters of the location. Each
            // face normal is compared with these to find the end faces.
            XYZ locationPoint0 = location.ComputeDerivatives(location.GetEndParameter(0), false).BasisX;
            XYZ locationPoint1 = location.ComputeDerivatives(location.GetEndParameter(1), false).BasisX;

            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            // Only a single solid can be judged. Any other count returns true, meaning the shape
            // is not a recognised varying section, and sectionFace and varyingSectionHeight stay
            // untouched.
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);
            if (solids.Count != 1)
            {
                return result;
            }
            Solid solid = solids.ElementAt(0);
            List<PlanarFace> facesList = new List<PlanarFace>();
            // The solid must be a box of six planar faces, which are added to facesList.
            if (!IsBasicSoild(solid, ref facesList))
            {
                return result;
            }
            List<PlanarFace> parallelFaces = new List<PlanarFace>();
            List<PlanarFace> otherFaces = new List<PlanarFace>();
            foreach (var face in facesList)
            {
                // The tolerance 3d/180·π is 3° in radians, about 0.0524. A face counts as an end
                // face when IsParallel accepts its normal against either end tangent.
                if (GeometryUtil.IsParallel(
                        MultiVersionFunctions.GetPlanceFaceNormal(face),
                        locationPoint0, 3d / 180 * Math.PI) ||
                    GeometryUtil.IsParallel(
                        MultiVersionFunctions.GetPlanceFaceNormal(face),
                        locationPoint1, 3d / 180 * Math.PI))
                {
                    parallelFaces.Add(face);
                }
                else
                {
                    otherFaces.Add(face);
                }
            }

            // A prism along the beam gives exactly two end faces and four side faces. Any other
            // split returns true.
            if ((parallelFaces.Count != 2) || (otherFaces.Count != 4))
            {
                return result;
            }

            // The reference face is the lowest side face for bFDBeam and the highest otherwise,
            // judged by origin Z. Both end faces must be perpendicular to its normal.
            var otherTaceTest = bFDBeam ? GetBottomPlanarFace(otherFaces) : GetTopPlanarFace(otherFaces);
            if (!GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(parallelFaces.First()), MultiVersionFunctions.GetPlanceFaceNormal(otherTaceTest)) ||
                !GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(parallelFaces.Last()), MultiVersionFunctions.GetPlanceFaceNormal(otherTaceTest)))
            {
                return result;
            }

            int firstWidth = 0;
            int firstHeight = 0;
            int lastWidth = 0;
            int lastHeight = 0;

            // Both end faces must be rectangles of equal width. Their heights may differ, and that
            // difference is what makes the section vary.
            bool checkFirstRectResult = GeometryUtil.IsRect(parallelFaces.First(), ref firstWidth, ref firstHeight);
            bool checkLastRectResult = GeometryUtil.IsRect(parallelFaces.Last(), ref lastWidth, ref lastHeight);
            if (!checkFirstRectResult || !checkLastRectResult || firstWidth != lastWidth)
            {
                return result;
            }

            // The end face whose origin is nearer the location's start point becomes sectionFace,
            // and the other face's height is reported. Example: a start face of height 600 and a
            // far face of height 400 make the start face the section and return 400.
            XYZ locationCenter = location.GetEndPoint(0);
            double dFirstLocationDis = locationCenter.DistanceTo(parallelFaces.First().Origin);
            double dLastLocationDis = locationCenter.DistanceTo(parallelFaces.Last().Origin);
            if (dFirstLocationDis < dLastLocationDis)
            {
                sectionFace = parallelFaces.First();
                varyingSectionHeight = lastHeight;
            }
            else
            {
                sectionFace = parallelFaces.Last();
                varyingSectionHeight = firstHeight;
            }
            // false here means every check passed and both output values are set.
            result = false;

            return result;
        }


        /// <summary>
        /// Returns the face with the highest Origin.Z. On ties the first one is kept, and an empty
        /// sequence gives null.
        /// </summary>
        private static PlanarFace GetTopPlanarFace(IEnumerable<PlanarFace> listFaces)
        {
            //求最高的面
            PlanarFace result = null;
            double MaxValue = double.MinValue;
            foreach (var item in listFaces)
            {
                if(item.Origin.Z > MaxValue)
                {
                    MaxValue = item.Origin.Z;
                    result = item;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the face with the lowest Origin.Z. On ties the first one is kept, and an empty
        /// sequence gives null.
        /// </summary>
        private static PlanarFace GetBottomPlanarFace(IEnumerable<PlanarFace> listFaces)
        {
            //求最低的面
            PlanarFace result = null;
            double MaxValue = double.MaxValue;
            foreach (var item in listFaces)
            {
                if (item.Origin.Z < MaxValue)
                {
                    MaxValue = item.Origin.Z;
                    result = item;
                }
            }
            return result;
        }


        //判断是否为标准的长方体
        private static bool IsBasicSoild(Solid solid, ref List<PlanarFace> faces)
        {
            // faces is appended to, not cleared, so it may already hold some faces when false is
            // returned partway through.
            if (solid == null)
            {
                return false;
            }
            // A non-planar face, or a face for which GetFaceCurves returns true, rejects the solid
            // at once.
            foreach (var item in solid.Faces)
            {
                PlanarFace face = item as PlanarFace;
                if (null == face)
                {
                    return false;
                }
                CurveArray loops = new CurveArray();
                if (GeometryUtil.GetFaceCurves(face, ref loops))
                {
                    return false;
                }
                faces.Add(face);
            }
            // Exactly six accepted faces are required, the face count of a box.
            if (faces.Count != 6)
            {
                return false;
            }
            return true;
        }


        //判断是否为似是而非的单线
        public static bool IsNonLinearEdoAbnormal(Element element, ref Curve actualCurve, ref PlanarFace sectionFace, bool isStripFD = false)
        {
            // Returns false on success, after setting actualCurve to a line between edge centres
            // and setting sectionFace. Each failed check returns true and leaves both refs as they
            // were.
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);
            if (solids.Count != 1)
            {
                return true;
            }
            Solid solid = solids.ElementAt(0);
            List<PlanarFace> parallelFaces = new List<PlanarFace>();
            if (!IsBasicSoild(solid, ref parallelFaces))
            {
                return true;
            }
            Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> parallelFacesDict = new Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>>();
            // SetFacesGroup pairs parallel faces of equal area. Key 0 holds a pair whose normals
            // are not perpendicular to Z, and keys 1 and 2 hold pairs with horizontal normals. All
            // three keys are required.
            if (!SetFacesGroup(parallelFaces, parallelFacesDict))
            {
                return true;
            }
            if (parallelFacesDict.Count != 3)
            {
                return true;
            }
            // Of the two vertical pairs, the one whose second face is smaller is taken as the end
            // faces, and equal areas choose pair 1. Example: areas of 0.3 and 2.5 keep mainIndex
            // at 1.
            int mainIndex = 1;
            double area1 = parallelFacesDict[1].Value.Area, area2 = parallelFacesDict[2].Value.Area;
            if (area1 > area2)
            {
                mainIndex = 2;
            }
            //Algorithm 1实现
            XYZ startMid = GeometryUtil.GetTopEdgeCenter(parallelFacesDict[mainIndex].Key);
            XYZ endMid = GeometryUtil.GetTopEdgeCenter(parallelFacesDict[mainIndex].Value);
            // Strip footings use the bottom edge centres instead, so the line runs along the
            // underside.
            if (isStripFD)
            {
                startMid = GeometryUtil.GetBottomEdgeCenter(parallelFacesDict[mainIndex].Key);
                endMid = GeometryUtil.GetBottomEdgeCenter(parallelFacesDict[mainIndex].Value);
            }
            // Either centre may come back null, and that counts as a failure.
            if ((startMid != null) && (endMid != null))
            {
                //使用高的那个面的中点作为线
                Line line = Line.CreateBound(startMid, endMid);
                actualCurve = line;
                sectionFace = parallelFacesDict[mainIndex].Key;
            }
            else
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 判断当前单线边缘构件是否异常
        /// </summary>
        /// <param name="element"></param>
        /// <param name="edoProperty"></param>
        /// <param name="bFDBeam"></param>
        /// <returns></returns>
        public static bool IsNonLinearEdoAbnormal(Element element, LineEdoProperty edoProperty, bool bFDBeam) 
        {
            // Runs the same box checks as the other overload but writes its results into
            // edoProperty; false means success. Pairing uses SetFacesGroupEx, which does not
            // require equal areas.
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshs = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshs, false);
            if (solids.Count != 1)
            {
                return true;
            }
            Solid solid = solids.ElementAt(0);
            List<PlanarFace> parallelFaces = new List<PlanarFace>();
            if (!IsBasicSoild(solid, ref parallelFaces))
            {
                return true;
            }
            Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> parallelFacesDict = new Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>>();
            if (!SetFacesGroupEx(parallelFaces, parallelFacesDict))
            {
                return true;
            }
            if (parallelFacesDict.Count != 3)
            {
                return true;
            }

            // Across all three keys, the pair whose second face has the smallest area becomes the
            // end pair. Its first face is SectionFace and its second face is the far end face.
            int mainIndex = 1;
            double areaMax = double.MaxValue;
            foreach (var key in parallelFacesDict.Keys)
            {
                if (((Face)parallelFacesDict[key].Value).Area < areaMax)
                {
                    areaMax = ((Face)parallelFacesDict[key].Value).Area;
                    mainIndex = key;
                }
            }

            edoProperty.SectionFace = parallelFacesDict[mainIndex].Key;
            var bottomFace = parallelFacesDict[mainIndex].Value;

             // These are all faces of the element, not just the box solid, and Cast requires each
             // of them to be a PlanarFace.
             List<PlanarFace> faecs = FaceUtils.GetElementFaces(element).Cast<PlanarFace>().ToList();

            ////校验端面不平行于底部的梁
            if (!GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal((GetBottomPlanarFace(faecs))),
                    MultiVersionFunctions.GetPlanceFaceNormal(edoProperty.SectionFace)) && bFDBeam)
            {
                return true;
            }

            // The face tested is the lowest of all element faces when bFDBeam is set and the
            // highest otherwise. SectionFace must be perpendicular to it, or true is returned.
            if (!GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal((GetTopPlanarFace(faecs))),
                    MultiVersionFunctions.GetPlanceFaceNormal(edoProperty.SectionFace)) && !bFDBeam)
            {
                return true;
            }

            //Algorithm 1实现
            XYZ startMid = GeometryUtil.GetTopEdgeCenter(edoProperty.SectionFace);
            // The far centre is moved to the start centre's height, so the line is level. Example:
            // centres (0,0,3) and (5,0,2.5) give the line (0,0,3)–(5,0,3).
            XYZ endMid = GeometryUtil.GetTopEdgeCenter(bottomFace);
            endMid = (null != startMid && null != endMid) ? new XYZ(endMid.X, endMid.Y, startMid.Z) : null;

            if ((startMid != null) && (endMid != null))
            {
                //使用高的那个面的中点作为线
                Line line = Line.CreateBound(startMid, endMid);
                // ActualCurve is assigned before the rectangle check, so it stays set even when
                // that check then returns true.
                edoProperty.ActualCurve = line;

                int firstWidth = 0;
                int firstHeight = 0;
                int lastWidth = 0;
                int lastHeight = 0;

                // Both end faces must be rectangles of equal width. The far face's height becomes
                // VaryingSectionHeight.
                bool checkFirstRectResult = GeometryUtil.IsRect(edoProperty.SectionFace, ref firstWidth, ref firstHeight);
                bool checkLastRectResult = GeometryUtil.IsRect(bottomFace, ref lastWidth, ref lastHeight);
                if (!checkFirstRectResult || !checkLastRectResult || firstWidth != lastWidth)
                {
                    return true;
                }

                edoProperty.VaryingSectionHeight = lastHeight;
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks the list from the end and removes each matched pair from faces, so the caller's
        /// list shrinks. A second horizontal-normal pair takes key 2 and later ones overwrite it,
        /// and non-vertical pairs overwrite key 0. Any exception raised during pairing yields
        /// false.
        /// </summary>
        private static bool SetFacesGroup(List<PlanarFace> faces, Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> group)
        {
            try
            {
                for (int vFaceIndex = faces.Count - 1; vFaceIndex >= 0; vFaceIndex--)
                {
                    PlanarFace first = faces[vFaceIndex];
                    for (int hFaceIndex = faces.Count - 2; hFaceIndex >= 0; hFaceIndex--)
                    {
                        PlanarFace second = faces[hFaceIndex];
                        // Two faces pair when IsParallel accepts their normals within 3° and
                        // MathUtil.CompareValue finds their areas equal.
                        if (GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(first),
                                    MultiVersionFunctions.GetPlanceFaceNormal(second), 3d / 180 * Math.PI) &&
                            MathUtil.CompareValue(first.Area, second.Area) == 0)
                        {
                            KeyValuePair<PlanarFace, PlanarFace> items = new KeyValuePair<PlanarFace, PlanarFace>(first, second);
                            // A normal perpendicular to world Z marks a vertical face, and such
                            // pairs fill key 1 and then key 2. A pair with any other normal goes
                            // to key 0.
                            if (GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(first), XYZ.BasisZ))
                            {
                                if (group.ContainsKey(1))
                                {
                                    group[2] = items;
                                }
                                else
                                {
                                    group[1] = items;
                                }
                            }
                            else
                            {
                                group[0] = items;
                            }
                            faces.Remove(first);
                            faces.Remove(second);
                            vFaceIndex--;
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
        /// Pairs faces the same way as SetFacesGroup but does not compare areas, so opposite faces
        /// of different size can still pair.
        /// </summary>
        private static bool SetFacesGroupEx(List<PlanarFace> faces, Dictionary<int, KeyValuePair<PlanarFace, PlanarFace>> group)
        {
            try
            {
                for (int vFaceIndex = faces.Count - 1; vFaceIndex >= 0; vFaceIndex--)
                {
                    PlanarFace first = faces[vFaceIndex];
                    for (int hFaceIndex = faces.Count - 2; hFaceIndex >= 0; hFaceIndex--)
                    {
                        PlanarFace second = faces[hFaceIndex];
                        if (GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(first),
                                    MultiVersionFunctions.GetPlanceFaceNormal(second), 3d / 180 * Math.PI))
                        {
                            KeyValuePair<PlanarFace, PlanarFace> items = new KeyValuePair<PlanarFace, PlanarFace>(first, second);
                            if (GeometryUtil.IsPerpendicular(MultiVersionFunctions.GetPlanceFaceNormal(first), XYZ.BasisZ))
                            {
                                if (group.ContainsKey(1))
                                {
                                    group[2] = items;
                                }
                                else
                                {
                                    group[1] = items;
                                }
                            }
                            else
                            {
                                group[0] = items;
                            }
                            faces.Remove(first);
                            faces.Remove(second);
                            vFaceIndex--;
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


        //判断梁是否为带加腋梁,如果为带加腋梁，返回加腋尺寸
        public static bool IsBeamHaunching(Element element, ref int nHaunchingLength, ref int nHaunchingWidth)
        {
            // Returns true with the haunch sizes only for a beam made of several solids whose
            // extra material splits into one or two five-faced planar pieces of matching volume.
            // Any other shape, or any exception, returns false and leaves the refs unchanged.
            try
            {


                // 目前只支持坡长相等得
                List<Solid> solidList = new List<Solid>();
                List<Mesh> meshlist = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solidList, ref meshlist, false);

                // A single solid is an ordinary beam without a haunch.
                if (solidList.Count == 1)   //判断是否为一般梁
                    return false;

                //1、找出主体部分，体积最大的solid为加腋矩形部分
                Solid primarySolid = null;
                double dMaxVolume = double.MinValue;
                // The solid with the largest volume is taken as the beam body and removed, and the
                // rest is treated as haunch material.
                foreach (Solid item in solidList)
                {
                    if (item.Volume > dMaxVolume)
                    {
                        dMaxVolume = item.Volume;
                        primarySolid = item;
                    }
                }

                solidList.Remove(primarySolid);

                //2、从剩余的solid列表中取出单个加腋块
                List<Solid> solidListMaybe = new List<Solid>();
                foreach (Solid item in solidList)
                {
                    // SplitVolumes breaks each remaining solid into separate closed volumes, so
                    // one solid holding both haunches yields two pieces.
                    solidListMaybe.AddRange(SolidUtils.SplitVolumes(item));
                }

                // One or two pieces are accepted. Two pieces may differ in volume by at most 0.01
                // internal volume units, which means the haunches are symmetric.
                if (solidListMaybe.Count > 2 || solidListMaybe.Count < 1)
                {
                    return false;
                }

                if (solidListMaybe.Count == 2)
                {
                    double fDifferenceVolume = Math.Abs(solidListMaybe[0].Volume - solidListMaybe[1].Volume);
                    if (fDifferenceVolume > 0.01)
                    {
                        return false;
                    }
                }


                // Only the first piece is measured. Cast throws on a non-planar face, and the
                // catch turns that into false. The piece must have five faces, the count of a
                // triangular prism.
                List<PlanarFace> planFaces = solidListMaybe[0].Faces.Cast<PlanarFace>().ToList();
                if (planFaces.Count != 5)
                {
                    return false;
                }

                // 寻找长突出面
                var topFace = planFaces.FirstOrDefault(face => MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 1));

                // The top face is the one whose normal has Z ≈ 1. The second output of its IsRect
                // call becomes the haunch length.
                int heightTemp = 0;
                int lengthTemp = 0;

                if (!GeometryUtil.IsRect(topFace, ref heightTemp, ref lengthTemp))
                {
                    return false;
                }

                int nSideWidth = 0;
                int nSideHeight = 0;
                // Side faces have normals with Z ≈ 0. The loop keeps the last one that IsRect
                // accepts, and its height becomes the haunch width.
                var sideFaces = planFaces.Where(face => MathUtil.IsAlmostEqual(MultiVersionFunctions.GetPlanceFaceNormal(face).Z, 0)).ToList();

                PlanarFace sideFaceLongOne = null;

                foreach (var sideFace in sideFaces.Where(face => GeometryUtil.IsRect(face, ref nSideWidth, ref nSideHeight)))
                {
                    sideFaceLongOne = sideFace;
                }

                if (sideFaceLongOne == null)
                {
                    return false;
                }


                nHaunchingLength = lengthTemp;
                nHaunchingWidth = nSideHeight;

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }


        /// <summary>
        /// 获取底部标高和顶部标高
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="topElevation"></param>
        /// <param name="bottomElevation"></param>
        /// <returns></returns>
        public static bool GetElevation(Curve curve, ref double topElevation, ref double bottomElevation)
        {
            // The top elevation comes from the start point and the bottom elevation from the end
            // point, each converted to millimetres and divided by 1000, which gives metres.
            // Example: a start Z of 10 ft gives 3048 mm, so 3.048. A null curve returns false and
            // leaves both refs untouched.
            bool result = false;

            if (null != curve)
            {
                XYZ startpoint = curve.GetEndPoint(0);

                XYZ endpoint = curve.GetEndPoint(1);

                topElevation = UnitConverter.CovertFromAPI(startpoint.Z, "Millimeters") / 1000;

                bottomElevation = UnitConverter.CovertFromAPI(endpoint.Z, "Millimeters") / 1000;

                result = true;
            }

            return result;


        }

    }
}
