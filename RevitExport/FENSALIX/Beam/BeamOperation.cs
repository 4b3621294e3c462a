/*
 * Static helpers for exporting a beam to GFC. They map element kinds to GFC beam types, classify a
 * beam curve, turn a planar cross-section face into a GFC section, and write line shapes and a
 * beam span entity. The section writers project face vertices into a 2D frame tied to the beam
 * curve, put them in clockwise order and convert them to millimetres. They also report the section
 * width and axis offset back through ref parameters. Every child entity is written first, and its
 * returned id is then attached to its parent.
 */
namespace RevitExport.FENSALIX.Beam
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.Revit.DB;
    using braletor.objectbufnet;
    using Revit2GFCControls;
    using Revit2GFCOperation;
    using RevitAnalyzer.CommonEntity;
    using RevitExport.FENSALIX.ModelWraper;
    using RevitGeometryUtil;
    using Revit2GFCWriter;
    using Face = Autodesk.Revit.DB.Face;
    using Point3dCollection = Autodesk.AutoCAD.Geometry.Point3dCollection;
    using Vector2d = Autodesk.AutoCAD.Geometry.Vector2d;
    using Point3d = Autodesk.AutoCAD.Geometry.Point3d;

    public class BeamOperation
    {
        /// <summary>
        /// Both the Normal_ and the plain variant of each beam kind map to the same GFC type. Any
        /// element type not listed falls to C_etEdoPrebtBeamComps, the same result as KZBeam.
        /// </summary>
        public static NGfc2BeamType GetBeamType(GElementType elementType)
        {
            switch (elementType)
            {
                case GElementType.Normal_WMBeam:
                    return NGfc2BeamType.C_etEdoGrbBeam;
                case GElementType.Normal_KZBeam:
                    return NGfc2BeamType.C_etEdoPrebtBeamComps;
                case GElementType.Normal_FKJBeam:
                    return NGfc2BeamType.C_etEdoTrapBeam;
                case GElementType.Normal_JZBeam:
                    return NGfc2BeamType.C_etEdoNerBeam;
                case GElementType.Normal_LCBeam:
                    return NGfc2BeamType.C_etEdoNerKeyBeam;
                case GElementType.Normal_FDLXBeam:
                    return NGfc2BeamType.C_etSpclBeam;

                case GElementType.WMBeam:
                    return NGfc2BeamType.C_etEdoGrbBeam;
                case GElementType.KZBeam:
                    return NGfc2BeamType.C_etEdoPrebtBeamComps;
                case GElementType.FKJBeam:
                    return NGfc2BeamType.C_etEdoTrapBeam;
                case GElementType.JZBeam:
                    return NGfc2BeamType.C_etEdoNerBeam;
                case GElementType.LCBeam:
                    return NGfc2BeamType.C_etEdoNerKeyBeam;
                case GElementType.FDLXBeam:
                    return NGfc2BeamType.C_etSpclBeam;

                default:
                    return NGfc2BeamType.C_etEdoPrebtBeamComps;
            }
        }

        /// <summary>
        /// 是否大小头型异形梁
        /// </summary>
        /// <param name="element"></param>
        /// <param name="edoProperty"></param>
        /// <param name="bFDBeam">是否为非独立梁</param> 
        /// <returns></returns>
        public static bool IsBigSmallHeadAbnormityBeam(Element element, LineEdoProperty edoProperty, bool bFDBeam = false)
        {
            // Delegates wholly to DORLETORBeamOperation and passes bFDBeam through unchanged.
            return DORLETORBeamOperation.IsNonLinearEdoAbnormal(element, edoProperty, bFDBeam);
        }

        /// <summary>
        /// Lines, splines and any other non-Arc curve always return false. An arc whose normal is
        /// not horizontal also returns false.
        /// </summary>
        public static bool IsVerBeamType(Curve curve)
        {
            bool isVerBeamType = false;
            if (curve is Arc)
            {
                Arc arc = curve as Arc;
                Vector3d arcNormal = GeometryConverter.ToCadVector3d(arc.Normal);

                //当切面的圆弧平面与XOY平面垂直 则走正截面
                if (arcNormal.IsPerpendicularTo(Vector3d.ZAxis))
                    return true;
            }

            return isVerBeamType;
        }

        /// <summary>
        /// Writes only the 2D curve. Unlike the overload that takes a Transform, it never sets a
        /// rotation angle.
        /// </summary>
        public static void SetShape(GfcWriter writer, Element element, Curve curve, ref NGfc2SectionLineShape shape)
        {
            shape.setLine(GfcGeometryExporter.ExportCurve2d(writer, curve));
        }

        public static bool WriteSection(GfcWriter writer, Element element, PlanarFace face, Curve actualCurve, ref NGfc2Section section, ref double sectionWidth, ref double axisOffset)
        {
            // The method returns false only when face is null. In that case section, sectionWidth
            // and axisOffset keep the values the caller passed in.
            bool bret = false;
            if (null != face)
            {
                List<Solid> solids = new List<Solid>();
                List<Mesh> meshes = new List<Mesh>();
                GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes, false);
                CurveArray ca = new CurveArray();
                // GetFaceCurves reports whether every edge is straight. When some edge is not,
                // CombainLoop joins the curves into one loop before the shape tests.
                bool bAllLinearCurve = GeometryUtil.GetFaceCurves(face, ref ca);
                CurveArray loop = null;
                if (!bAllLinearCurve)
                {
                    loop = GeometryUtil.CombainLoop(ca);
                }
                else
                {
                    loop = ca;
                }
                Transform trans = Transform.Identity;
                CurveArray copyLoop = new CurveArray();
                // For family instances the loop is mapped through the inverse of the instance's
                // total transform, so the rectangle and circle tests run in the family's own
                // coordinate space.
                if (element is FamilyInstance)
                {
                    trans = (element as FamilyInstance).GetTotalTransform();
                    foreach (Curve curve in loop)
                    {
                        copyLoop.Append(curve.CreateTransformed(trans.Inverse));
                    }
                    loop = copyLoop;
                }

                int nSectionWidth = 0;
                int nSectionHeight = 0;
                // IsRect and IsCircle are evaluated independently. A circular loop that fails
                // IsRect gets an abnormity section, and the circle branch below then fills in that
                // section's polygon.
                bool bIsRect = GeometryUtil.IsRect(loop, ref nSectionWidth, ref nSectionHeight);
                double dRadius = 0;
                bool bIsCircle = GeometryUtil.IsCircle(loop, ref dRadius);
                if (bIsRect)
				{
                    GfcRectangleSection rectangleSection = new GfcRectangleSection();
                    rectangleSection.setHeight(nSectionHeight);
                    rectangleSection.setWidth(nSectionWidth);
                    section = rectangleSection;
                }
                else
                {
                    section = new GfcAbnormitySection();
                }

                // Circular faces are written as a common polygon of arc coedges instead of sampled
                // vertices. Each loop curve is cast to Arc before export.
                if (bIsCircle)
                {
					List<CurveLoop> faceCurves = FaceUtils.GetLoopsbyFace(face, element, Transform.Identity, true);
                    // 之前使用pFace.Reverse().ComputeDerivatives(0.0, true).BasisX求法向与方向不正确
                    // 使用ComputeDerivatives(0, false)又出错，对面进行Reverse不能解决该问题
                    // 用当前方法已经可以解决
                    Curve firstCurve = faceCurves.First().First();
                    // BasisX of the first derivative at the start parameter is the tangent at the
                    // beam's start. Normalized, it is the reference direction for judging loop
                    // winding.
                    var direction = actualCurve.ComputeDerivatives(actualCurve.GetEndParameter(0), false).BasisX.Normalize();
					bool bClockwise = DORLETORBeamOperation.IsCurveClockwise(firstCurve, face.Origin, direction);
					// When the first curve winds clockwise about the face origin with respect to
					// that tangent, all loops are reversed before they are written.
					if (bClockwise)
					{
						var curveReverse = DORLETORBeamOperation.ReverseCurves(faceCurves);
						faceCurves.Clear();
						faceCurves.AddRange(curveReverse);
					}

					NGfc2CommonPolygon commonPolygon = new NGfc2CommonPolygon();
					foreach (var curveLoop in faceCurves)
					{
						NGfc2CoedgeList coedges = new NGfc2CoedgeList();
						foreach (var curve in curveLoop)
						{
							coedges.addCoedges(GfcGeometryExporter.ExportBeamArc2d(writer, curve as Autodesk.Revit.DB.Arc));
						}
						commonPolygon.addLoops(writer.WriteEntity(coedges));
					}
					section.setPoly(writer.WriteEntity(commonPolygon));

					// Width is the diameter and the axis sits at its centre. For example, radius
					// 250 gives width 500 and offset 250.
					sectionWidth = 2 * dRadius;
					axisOffset = sectionWidth/2;
					bret = true;
				}
                else
                {
                    List<UV> uvs = new List<UV>();
                    Transform trProjection = DORLETORBeamOperation.GetFaceProjectionMatrix(face, actualCurve);
                    // Vertices come from the face triangulation in reverse index order. OfVector
                    // applies only the rotation part of the projection, not its translation, and
                    // the projected X and Y become U and V.
                    for (int i = face.Triangulate().Vertices.Count - 1; i >= 0; i--)
                    {
                        UV uv = null;
                        XYZ pt = face.Triangulate().Vertices[i];
                        XYZ ptNew = trProjection.OfVector(pt);
                        uv = new UV(ptNew.X, ptNew.Y);
                        uvs.Add(uv);
                    }
                    // otherPt becomes the curve endpoint nearer to the face origin. Its projected
                    // U later locates the beam axis inside the section.
                    XYZ otherPt = actualCurve.GetEndPoint(0);
                    if (otherPt.DistanceTo(face.Origin) > actualCurve.GetEndPoint(1).DistanceTo(face.Origin))
                    {
                        otherPt = actualCurve.GetEndPoint(1);
                    }
                    UV convertOtherPt = new UV(trProjection.OfVector(otherPt).X, trProjection.OfVector(otherPt).Y);

                    //获取绕点序，需要保证是ClockWise的
                    var outerPts = GeometryUtil.GetOutPoints(uvs);
                    var nPointOrder = GeometryUtil.ClockWise(outerPts);
                    // A result of 1 reverses the whole vertex list, not only the outer points used
                    // for the test.
                    if (1 == nPointOrder)
                    {
                        uvs.Reverse();
                    }

                    NGfc2SimplePolygon simplePolygon = new NGfc2SimplePolygon();
                    NGfc2SimpleLoop simpleLoop = new NGfc2SimpleLoop();
                    double minUValue = 0;
                    double maxUValue = 0;
                    // A single pass tracks the minimum and maximum U with MathUtil.CompareValue
                    // and writes each vertex as a millimetre point. Each vertex is written before
                    // the loop, and the loop before the polygon.
                    for (int i = 0; i < uvs.Count; i++)
                    {
                        UV uv = uvs[i];
                        if (i == 0)
                        {
                            minUValue = uv.U;
                            maxUValue = uv.U;
                        }
                        else
                        {
                            if (MathUtil.CompareValue(minUValue, uv.U) == 1)
                            {
                                minUValue = uv.U;
                            }
                            if (MathUtil.CompareValue(maxUValue, uv.U) == -1)
                            {
                                maxUValue = uv.U;
                            }
                        }
                        NGfc2Vector2d vector2d = new NGfc2Vector2d();
                        vector2d.setX(UnitConverter.CovertFromAPI(uv.U, DisplayUnitType.DUT_MILLIMETERS));
                        vector2d.setY(UnitConverter.CovertFromAPI(uv.V, DisplayUnitType.DUT_MILLIMETERS));
                        NGfc2SimpleVertex simpleVertex = new NGfc2SimpleVertex();
                        simpleVertex.setPoint(writer.WriteEntity(vector2d));
                        simpleLoop.addVertexes(writer.WriteEntity(simpleVertex));
                    }
                    simplePolygon.addLoops(writer.WriteEntity(simpleLoop));
                    section.setPoly(writer.WriteEntity(simplePolygon));
                    // nSectionWidth is an int, so halving it truncates. For example, 301 gives an
                    // offset of 150.
                    if (bIsRect)
					{
						sectionWidth = nSectionWidth;
						axisOffset = nSectionWidth/2;
					}
					else
					{
						// The offset is the U distance from the left-most vertex to the near
						// endpoint, and the width is the U span. For example, U from 0.5 to 1.5 ft
						// with the endpoint at 1.0 gives a width of about 304.8 mm and an offset
						// of about 152.4 mm.
						axisOffset = UnitConverter.CovertFromAPI(convertOtherPt.U - minUValue, DisplayUnitType.DUT_MILLIMETERS);
						sectionWidth = UnitConverter.CovertFromAPI(maxUValue - minUValue, DisplayUnitType.DUT_MILLIMETERS);
					}
                    if (actualCurve is HermiteSpline)
                    {
                        // For HermiteSpline beams the offset is forced to the full width,
                        // overriding both cases above.
                        axisOffset = sectionWidth;
                    }

                    // An offset outside 0 to width falls back to the centre. For example, width
                    // 400 and offset 450 gives 200.
                    if (axisOffset < 0 || axisOffset > sectionWidth)
                    {
                        axisOffset = sectionWidth / 2;
                    }
                    bret = true;
                }
            }
            return bret;
        }


        public static void WriteSection(GfcWriter writer, Element element, WallExtend extend,
            ref NGfc2Section section, ref double sectionWidth, ref double axisOffset)
        {
            // This overload always writes an abnormity polygon from extend.SeFace, following the
            // non-circular branch of the overload above. It has no rectangle, circle or
            // HermiteSpline handling and returns nothing.
            List<Solid> solids = new List<Solid>();
            List<Mesh> meshes = new List<Mesh>();
            GeometryUtil.GetSolidsAndMeshs(element, ref solids, ref meshes,false);
            section = new GfcAbnormitySection();
            List<UV> uvs = new List<UV>();

            // The projection is built from the face origin and normal plus the actual curve, not
            // from a PlanarFace.
            Transform trProjection = DORLETORBeamOperation.GetFaceProjectionMatrix(extend.SeFace.Origin, extend.SeFace.Normal,
                extend.ActualCurve);
            for (int i = extend.SeFace.Triangulate.Vertices.Count - 1; i >= 0; i--)
            {
                UV uv = null;
                XYZ pt = extend.SeFace.Triangulate.Vertices[i];
                XYZ ptNew = trProjection.OfVector(pt);
                uv = new UV(ptNew.X, ptNew.Y);
                uvs.Add(uv);
            }
            XYZ otherPt = extend.ActualCurve.GetEndPoint(0);
            if (otherPt.DistanceTo(extend.SeFace.Origin) > extend.ActualCurve.GetEndPoint(1).DistanceTo(extend.SeFace.Origin)) 
            {
                otherPt = extend.ActualCurve.GetEndPoint(1);
            }
            UV convertOtherPt = new UV(trProjection.OfVector(otherPt).X, trProjection.OfVector(otherPt).Y);
            //获取绕点序，需要保证是ClockWise的
            var outerPts = GeometryUtil.GetOutPoints(uvs);
            var nPointOrder = GeometryUtil.ClockWise(outerPts);
            if (1 == nPointOrder)
            {
                uvs.Reverse();
            }

            NGfc2SimplePolygon simplePolygon = new NGfc2SimplePolygon();
            NGfc2SimpleLoop simpleLoop = new NGfc2SimpleLoop();
            double minUValue = 0;
            double maxUValue = 0;
            for (int i = 0; i < uvs.Count; i++)
            {
                UV uv = uvs[i];
                if (i == 0)
                {
                    minUValue = uv.U;
                    maxUValue = uv.U;
                }
                else
                {
                    if (MathUtil.CompareValue(minUValue, uv.U) == 1)
                    {
                        minUValue = uv.U;
                    }
                    if (MathUtil.CompareValue(maxUValue, uv.U) == -1)
                    {
                        maxUValue = uv.U;
                    }
                }
                NGfc2Vector2d vector2d = new NGfc2Vector2d();
                vector2d.setX(UnitConverter.CovertFromAPI(uv.U, DisplayUnitType.DUT_MILLIMETERS));
                vector2d.setY(UnitConverter.CovertFromAPI(uv.V, DisplayUnitType.DUT_MILLIMETERS));
                NGfc2SimpleVertex simpleVertex = new NGfc2SimpleVertex();
                simpleVertex.setPoint(writer.WriteEntity(vector2d));
                simpleLoop.addVertexes(writer.WriteEntity(simpleVertex));
            }
            simplePolygon.addLoops(writer.WriteEntity(simpleLoop));
            section.setPoly(writer.WriteEntity(simplePolygon));
            // Width and offset always come from the U range here, in millimetres, and the same
            // clamp to the centre follows.
            axisOffset = UnitConverter.CovertFromAPI(convertOtherPt.U - minUValue, DisplayUnitType.DUT_MILLIMETERS);
            sectionWidth = UnitConverter.CovertFromAPI(maxUValue - minUValue, DisplayUnitType.DUT_MILLIMETERS);
            if (axisOffset < 0 || axisOffset > sectionWidth)
            {
                axisOffset = sectionWidth / 2;
            }
        }

        //返回是否是正截面，不需要轴偏心信息
        public static bool WriteSection_Ex(GfcWriter writer, Element element, PlanarFace face, Curve actualCurve, ref NGfc2Section section, ref double sectionWidth)
        {
            // Returns true only when face is non-null and its loop passes IsRect. In every other
            // case section and sectionWidth keep their incoming values.
            bool bret = false;
            if (null != face)
            {

                CurveArray ca = new CurveArray();
                //获得截面的线集合，是线集合直接取，如果是曲线采样取
                bool bAllLinearCurve = GeometryUtil.GetFaceCurves(face, ref ca);
                CurveArray loop = null;
                // Unlike WriteSection, no family transform is applied here, so the loop stays in
                // the face's own coordinates.
                if (!bAllLinearCurve)
                {
                    loop = GeometryUtil.CombainLoop(ca);
                }
                else
                {
                    loop = ca;
                }

                int nSectionWidth = 0;
                int nSectionHeight = 0;
                bool bIsRect = GeometryUtil.IsRect(loop, ref nSectionWidth, ref nSectionHeight);
                if (bIsRect)
                {
                    GfcRectangleSection rectangleSection = new GfcRectangleSection();
                    rectangleSection.setHeight(nSectionHeight);
                    rectangleSection.setWidth(nSectionWidth);
                    section = rectangleSection;

                    List<UV> uvs = new List<UV>();
                    // Uses the _Ex projection matrix. No curve endpoint is projected, because no
                    // axis offset is derived here.
                    Transform trProjection = DORLETORBeamOperation.GetFaceProjectionMatrix_Ex(face, actualCurve);
                    for (int i = face.Triangulate().Vertices.Count - 1; i >= 0; i--)
                    {
                        UV uv = null;
                        XYZ pt = face.Triangulate().Vertices[i];
                        XYZ ptNew = trProjection.OfVector(pt);
                        uv = new UV(ptNew.X, ptNew.Y);
                        uvs.Add(uv);
                    }


                    //获取绕点序，需要保证是ClockWise的
                    var outerPts = GeometryUtil.GetOutPoints(uvs);
                    var nPointOrder = GeometryUtil.ClockWise(outerPts);
                    if (1 == nPointOrder)
                    {
                        uvs.Reverse();
                    }

                    NGfc2SimplePolygon simplePolygon = new NGfc2SimplePolygon();
                    NGfc2SimpleLoop simpleLoop = new NGfc2SimpleLoop();
                    double minUValue = 0;
                    double maxUValue = 0;
                    for (int i = 0; i < uvs.Count; i++)
                    {
                        UV uv = uvs[i];
                        if (i == 0)
                        {
                            minUValue = uv.U;
                            maxUValue = uv.U;
                        }
                        else
                        {
                            if (MathUtil.CompareValue(minUValue, uv.U) == 1)
                            {
                                minUValue = uv.U;
                            }
                            if (MathUtil.CompareValue(maxUValue, uv.U) == -1)
                            {
                                maxUValue = uv.U;
                            }
                        }
                        NGfc2Vector2d vector2d = new NGfc2Vector2d();
                        vector2d.setX(UnitConverter.CovertFromAPI(uv.U, DisplayUnitType.DUT_MILLIMETERS));
                        vector2d.setY(UnitConverter.CovertFromAPI(uv.V, DisplayUnitType.DUT_MILLIMETERS));
                        NGfc2SimpleVertex simpleVertex = new NGfc2SimpleVertex();
                        simpleVertex.setPoint(writer.WriteEntity(vector2d));
                        simpleLoop.addVertexes(writer.WriteEntity(simpleVertex));
                    }
                    simplePolygon.addLoops(writer.WriteEntity(simpleLoop));
                    section.setPoly(writer.WriteEntity(simplePolygon));
                    // Width comes from IsRect and not from the projected U span.
                    sectionWidth = nSectionWidth;


                    bret = true;
                }

            }
            return bret;
        }

        public static void SetShape(GfcWriter writer, Element element, Curve curve, Transform transform, ref NGfc2SectionLineShape shape)
        {
            // 基态-1001586 梁绕主轴的旋转角度
            Parameter param = element.get_Parameter((BuiltInParameter)(-1001586));
            // The angle is set only when the element carries this parameter. Otherwise the shape
            // keeps its default angle. The curve is then exported through the given transform.
            if (null != param)
            {
                shape.setAngle(param.AsDouble());
            }
            shape.setLine(GfcGeometryExporter.ExportCurve2d(writer, curve, transform));
        }

        public static int SetBeamHaunching(GfcWriter writer, Curve curve, Element element, int nHaunchingLength, int nHaunchingWidth)
        {
            // The span always gets A1 to A4 of 200 and the caller's haunch length and width. The
            // id returned by WriteEntity is passed back so the caller can reference the span.
            NGfc2BeamSpan beamSpan = new NGfc2BeamSpan();
            beamSpan.setA1(200);
            beamSpan.setA2(200);
            beamSpan.setA3(200);
            beamSpan.setA4(200);

            // The length is the curve length multiplied by ExportUtils.MMSCALE.
            beamSpan.setLength(curve.Length * ExportUtils.MMSCALE);
            beamSpan.setHaunchingLength(nHaunchingLength);
            beamSpan.setHaunchingWidth(nHaunchingWidth);

            return writer.WriteEntity(beamSpan);
        }
    }
}
