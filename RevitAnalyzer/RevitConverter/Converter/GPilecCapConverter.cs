/*
 * Turns a Revit pile cap element into one GPileCap draw object built from stacked units: box
 * sections from face outlines, or a parametric slope-and-prism profile. When the geometry does not
 * fit any of these shapes, it falls back to the base converter. convert stores the element and its
 * rotation in fields, then analysisPileCap passes the element's solids to parseSolid. parseSolid
 * sorts the planar faces, finds the horizontal ones and hands the work to a two-face or a
 * multi-face analysis, each of which reads the four side faces between a pair of horizontal faces.
 * Section profiles come from createProfile, and getCacheSection swaps in an equal profile from an
 * already converted pile cap of the same type in the same document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using Revit2GFCOperation;
using RevitGeometryUtil;
using GLDRevitAPI;

namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// pile cap converter
    /// </summary>
    class GPilecCapConverter : GConverter
    {
        /// <summary>
        /// Element currently being converted; set at the start of convert and read by
        /// getCacheSection to match the document and type id.
        /// </summary>
        GCacheObject _cacheObj = null;
        /// <summary>
        /// Element rotation in radians within [0, 2π), set by convert and used by createProfile as
        /// the angle of profiles that are neither rectangles nor circles.
        /// </summary>
        double _elementAngle = 0;
        /// <summary>
        /// Returns a single GPileCap when the solids can be read as pile cap units; otherwise
        /// returns whatever the base converter produces.
        /// </summary>
        protected override List<GDrawObject> convert(GCacheObject obj)
        {
            // This must run before analysisPileCap, because getCacheSection reads this field.
            _cacheObj = obj;
            if (_cacheObj.RvtEle is FamilyInstance)
            {
                var fmi = _cacheObj.RvtEle as FamilyInstance;
                var loc = fmi.Location as LocationPoint;
                if (null != loc)
                {
                    _elementAngle = loc.Rotation;
                }
                // A mirrored instance is turned back half a turn; for example, a rotation of π/2
                // becomes -π/2 and the next step maps it to 3π/2.
                if (fmi.Mirrored)
                {
                    _elementAngle -= Math.PI;
                }
                if (_elementAngle < 0)
                {
                    _elementAngle += 2 * Math.PI;
                }
            }

            List<GPileCapUnit> units = new List<GPileCapUnit>();
            XYZ minPoint = null, maxPoint = null;
            double angle = 0;
            // All outputs are filled only on success; on failure the partly filled units are
            // thrown away and the base conversion is used.
            if (!analysisPileCap(obj, ref units, ref minPoint, ref maxPoint, ref angle))
            {
                return base.convert(obj);
            }
            GPileCap cap = new GPileCap(obj, obj.GetGeometryObjects());
            cap.Units = units;
            // The location is the last horizontal face origin, which every success path also uses
            // as the unit bottom, and maxPoint is the first origin.
            cap.Location = minPoint;
            cap.maxPoint = maxPoint;
            cap.Angle = angle;


            return new List<GDrawObject> { cap };
        }

        /// <summary>
        /// analysis the pile cap solid
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="units"></param>
        /// <param name="minPoint"></param>
        /// <param name="maxPoint"></param>
        /// <param name="angle"></param>
        private bool analysisPileCap(GCacheObject obj, ref List<GPileCapUnit> units, ref XYZ minPoint, ref XYZ maxPoint, ref double angle)
        {
            // Only solids are analysed; curves, instances and other geometry objects in the list
            // are ignored.
            List<GeometryObject> geos = obj.GetGeometryObjects();
            var solids = geos.Where(e => e is Solid).Cast<Solid>().ToList();
            return parseSolid(solids, ref units, ref minPoint, ref maxPoint, ref angle);
        }

        /// <summary>
        /// Handles a cap with exactly two horizontal faces whose areas differ. Both must be
        /// rectangles, the first four faces between them must slope (direction 1), and any second
        /// group of exactly four must be vertical (direction 0). The result is a cone-type
        /// parametric unit.
        /// </summary>
        private bool analysisDoubleFace(List<PlanarFace> faces, List<int> horFaceIndexs, List<XYZ> horFaceOrigins, ref GPileCapUnit pileCapUnit, ref XYZ minPoint, ref XYZ maxPoint)
        {
            // The two horizontal faces are used as top (index1) and bottom (index2), in sorted
            // face order.
            int index1 = horFaceIndexs[0];
            int index2 = horFaceIndexs[1];
            CurveArray curveArr = new CurveArray();
            GeometryUtil.GetFaceCurves(faces.ElementAt(index1), ref curveArr);
            double length1 = 0, width1 = 0;
            if (!GeometryUtil.IsPlaneRect(curveArr, ref length1, ref width1))
            {
                return false;
            }
            curveArr.Clear();
            GeometryUtil.GetFaceCurves(faces.ElementAt(index2), ref curveArr);
            double length2 = 0, width2 = 0;
            if (!GeometryUtil.IsPlaneRect(curveArr, ref length2, ref width2))
            {
                return false;
            }
            // Faces between the two horizontal faces are split: the first four form the sloped
            // group, and any faces after them form a second group.
            List<PlanarFace> subFaces = new List<PlanarFace>();
            List<PlanarFace> subFaces1 = new List<PlanarFace>();
            for (int i = index1 + 1; i < index2; ++i)
            {
                if (subFaces.Count < 4)
                {
                    subFaces.Add(faces.ElementAt(i));
                }
                else
                {
                    subFaces1.Add(faces.ElementAt(i));
                }
            }
            // Fewer than four side faces cannot form the four-sided slope, so the shape is
            // rejected.
            if (subFaces.Count != 4)
            {
                return false;
            }
            // Only direction 1 continues; -1, 0 and every other value reject the shape.
            int direction = FoundationOperation.FaceDirection(subFaces);
            switch (direction)
            {
                case -1:
                    return false;
                case 0:
                    return false;
                case 1:
                    {
                        // A second group of exactly four faces must be vertical; a second group of
                        // any other size is neither checked here nor used below.
                        if (subFaces1.Count == 4)
                        {
                            direction = FoundationOperation.FaceDirection(subFaces1);
                            if (direction != 0)
                            {
                                return false;
                            }
                        }
                        // AnalysisFaces measures the sloped part between the two horizontal faces;
                        // the measured values must then fit the two rectangles according to
                        // IsRectOverlap.
                        double length = 0, width = 0, height = 0, top = 0, bottom = 0;
                        bool isOk = FoundationOperation.AnalysisFaces(faces.ElementAt(index1), faces.ElementAt(index2), subFaces, ref length, ref width, ref height, ref top, ref bottom);
                        if (!isOk)
                        {
                            return false;
                        }
                        bool isOverlay = FoundationOperation.IsRectOverlap(length1, width1, length2, width2, length, width, height, top);
                        if (!isOverlay)
                        {
                            return false;
                        }
                        // The measured values are stored crosswise: A takes top, B takes height,
                        // A1 takes width and B1 takes length. analysisMultiFace builds its slope
                        // tuples in the same order.
                        double realTop = top;
                        double realHeight1Width = height;
                        double realHeight1Length = width;
                        double realHeight1Top = length;
                        XYZ topCenter = FoundationOperation.GetFaceCenter(faces.ElementAt(index1));
                        XYZ bottomConter = FoundationOperation.GetFaceCenter(faces.ElementAt(index2));
                        // Total height between the face centres; it becomes H1 after any vertical
                        // part is taken off.
                        double height1 = topCenter.Z - bottomConter.Z;
                        double height2 = 0;
                        double bottom2 = bottomConter.Z;
                        // When a vertical part exists, its measured bottom value b becomes H and
                        // is subtracted from H1; for example, centres at Z 1.5 and 0 with b = 0.5
                        // give H = 0.5 and H1 = 1.0.
                        if (subFaces1.Count == 4)
                        {
                            double l = 0, w = 0, h = 0, t = 0, b = 0;
                            isOk = FoundationOperation.AnalysisFaces(faces.ElementAt(index1), faces.ElementAt(index2), subFaces1, ref l, ref w, ref h, ref t, ref b);
                            if (!isOk)
                            {
                                return false;
                            }
                            // Here the bottom rectangle is passed twice, so the vertical part is
                            // checked against the bottom face only.
                            isOverlay = FoundationOperation.IsRectOverlap(length2, width2, length2, width2, l, w, h, t);
                            if (!isOverlay)
                            {
                                return false;
                            }
                            height2 = b;
                            height1 -= b;
                        }

                        // Bottom is the Z of the bottom face centre, while unit.Bottom below is
                        // the Z of the last horizontal face origin.
                        GPileCapConeType2Params profile = new GPileCapConeType2Params();
                        profile.A = realTop;
                        profile.B = realHeight1Width;
                        profile.A1 = realHeight1Length;
                        profile.B1 = realHeight1Top;
                        profile.H = height2;
                        profile.H1 = height1;
                        profile.Bottom = bottom2;
                        profile.Id = 55;
                        GParametricPileCapUnit unit = new GParametricPileCapUnit();
                        unit.Parameter = profile;
                        unit.Bottom = horFaceOrigins.Last().Z;
                        pileCapUnit = unit;
                        // As in the other success paths, minPoint is the last horizontal origin
                        // and maxPoint is the first.
                        minPoint = horFaceOrigins.Last();
                        maxPoint = horFaceOrigins.First();
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Walks the horizontal faces pair by pair and records one entry per segment. A vertical
        /// segment stores a 4-value tuple and the flag true, and a sloped segment stores a 7-value
        /// tuple and the flag false. Success needs either a slope followed by one vertical part, or
        /// only vertical parts.
        /// </summary>
        private bool analysisMultiFace(List<PlanarFace> faces, List<int> horFaceIndexs, List<XYZ> horFaceOrigins, ref List<GPileCapUnit> units, ref XYZ minPoint, ref XYZ maxPoint,ref double angle)
        {
            // One flag per accepted segment; true means vertical, false means sloped.
            List<bool> isTopFaces = new List<bool>();
            // Per-segment values. Vertical: [topWidth, topLength, height, bottom Z]. Sloped: [top,
            // height, width, length, H, H1, bottom Z].
            List<List<double>> tuples = new List<List<double>>();
            // Top face of each segment that added a tuple, kept index-aligned with tuples.
            List<PlanarFace> topFaces = new List<PlanarFace>();
            for (int i = 0; i < horFaceIndexs.Count; ++i)
            {
                //(top plane1+top plane2) + lower plane+lower plane-->top plane3+top plane 4+ lower plane +lower plane
                if (i + 1 < horFaceIndexs.Count)
                {
                    int index1 = horFaceIndexs[i];
                    int index2 = horFaceIndexs[i + 1];
                    // Two horizontal faces next to each other in sorted order have no side faces
                    // between them, so the segment starts from the second one and ends at the next
                    // horizontal face. If no next face exists, the pair is skipped.
                    if (index2 == index1 + 1)
                    {
                        index1 = index2;
                        if (i + 2 < horFaceIndexs.Count)
                        {
                            index2 = horFaceIndexs[i + 2];
                            ++i;
                        }
                        else
                        { continue; }
                    }
                    CurveArray topCurveArr = new CurveArray();
                    double topPerimeter = 0;
                    // The segment top is read from the outer loop of its face, while the bottom
                    // below is read from the inner loop of the lower face; both must be
                    // rectangles.
                    var topLoop = RevitGeometryUtil.GeometryUtil.GetOutLoop(faces.ElementAt(index1), ref topPerimeter);
                    if (null != topLoop)
                    {
                        foreach (Edge item in topLoop)
                        {
                            var curve = item.AsCurve();
                            if (null != curve)
                            {
                                topCurveArr.Append(curve);
                            }
                        }
                    }
                    double topLength = 0, topWidth = 0;
                    bool isOk = RevitGeometryUtil.GeometryUtil.IsPlaneRect(topCurveArr, ref topLength, ref topWidth);
                    if (!isOk)
                    {
                        return false;
                    }

                    // The same curve array is cleared and reused for the bottom loop.
                    topCurveArr.Clear();
                    double bottomPerimeter = 0;
                    var bottomLoop = RevitGeometryUtil.GeometryUtil.GetInLoop(faces.ElementAt(index2), ref bottomPerimeter);
                    if (null != bottomLoop)
                    {
                        foreach (Edge item in bottomLoop)
                        {
                            var curve = item.AsCurve();
                            if (null != curve)
                            {
                                topCurveArr.Append(curve);
                            }
                        }
                    }
                    double bottomLength = 0, bottomWidth = 0;
                    isOk = RevitGeometryUtil.GeometryUtil.IsPlaneRect(topCurveArr, ref bottomLength, ref bottomWidth);
                    if (!isOk)
                    {
                        return false;
                    }

                    // Side faces are all faces strictly between the two horizontal indices in
                    // sorted order, and there must be exactly four.
                    List<PlanarFace> subFaces = new List<PlanarFace>();
                    for (int k = index1 + 1; k < index2; ++k)
                    {
                        subFaces.Add(faces.ElementAt(k));
                    }
                    //正常的话,subfaces的面个数 应该等于顶面和底面的减去2
                    if (subFaces.Count != 4)
                    {
                        return false;
                    }

                    double length = 0, width = 0, height = 0, top = 0, bottom = 0;
                    // A segment that passes AnalysisFaces but fails the overlap test rejects the
                    // whole shape. A segment with a direction other than 0 or 1 is skipped without
                    // any entry.
                    isOk = FoundationOperation.AnalysisFaces(faces.ElementAt(index1), faces.ElementAt(index2), subFaces, ref length, ref width, ref height, ref top, ref bottom);
                    if (!isOk)
                    {
                        return false;
                    }
                    //向上和向下的面的尺寸一定要相同
                    bool isOverLay = FoundationOperation.IsRectOverlap(topLength, topWidth, bottomLength, bottomWidth, length, width, height, top);
                    if (isOverLay)
                    {
                        int coordinDire = FoundationOperation.FaceDirection(subFaces);
                        XYZ topCenter = FoundationOperation.GetFaceCenter(faces.ElementAt(index1));
                        XYZ bottomConter = FoundationOperation.GetFaceCenter(faces.ElementAt(index2));
                        // it is top->bottom
                        if (coordinDire == 0)
                        {
                            // （top plane1+top plane2) + lower plane+lower plane-->top plane3-top plane 4+ lower plane +lower plane
                            if (isTopFaces.Count > 0 && !isTopFaces.Last())
                            {
                                //modify params
                                if (tuples.Count > 0 && tuples.Last().Count == 7)
                                {
                                    // A vertical segment directly under a slope adds no tuple of
                                    // its own. Instead it writes its bottom value into H and its
                                    // bottom centre Z into Bottom of the slope tuple.
                                    tuples.Last()[4] = bottom;
                                    tuples.Last()[6] = bottomConter.Z;
                                    // The vertical part's top width and length must equal the
                                    // first two entries of the slope tuple, or the shape is
                                    // rejected.
                                    if (MathUtil.CompareValue(topWidth, tuples.Last()[0]) != 0 || MathUtil.CompareValue(topLength, tuples.Last()[1]) != 0)
                                    {
                                        // it is error
                                        return false;
                                    }
                                }
                                //pass over
                                isTopFaces.Add(true);
                            }
                            else
                            {
                                // A vertical segment on its own stores width, length, the
                                // centre-to-centre height and the bottom centre Z.
                                List<double> tuple = new List<double>();
                                tuple.Add(topWidth);
                                tuple.Add(topLength);
                                tuple.Add(topCenter.Z - bottomConter.Z);
                                tuple.Add(bottomConter.Z);
                                tuples.Add(tuple);
                                topFaces.Add(faces.ElementAt(index1));
                                isTopFaces.Add(true);
                            }
                        }
                        else if (1 == coordinDire)//one slop
                        {
                            // The slope tuple leaves H at 0; a vertical segment below may fill it
                            // in later.
                            double topHeight = top;
                            double height1 = height;
                            double height2 = width;
                            double height3 = topCenter.Z - bottomConter.Z;
                            double thrid = 0;
                            double botHeight = bottomConter.Z;
                            List<double> tuple = new List<double>();
                            tuple.Add(topHeight);
                            tuple.Add(height1);
                            tuple.Add(height2);
                            tuple.Add(length);
                            tuple.Add(thrid);
                            tuple.Add(height3);
                            tuple.Add(botHeight);
                            tuples.Add(tuple);
                            topFaces.Add(faces.ElementAt(index1));
                            isTopFaces.Add(false);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            //pass 4 faces,pass 6 faces
            {
                // The final shape is chosen from the flags: empty means failure, a leading slope
                // needs exactly one vertical part after it, and otherwise every segment must be
                // vertical.
                if (isTopFaces.Count == 0)
                {
                    return false;
                }
                // After the leading slope flag is removed, exactly one true flag must remain. For
                // example, [false, true] passes, while [false], [false, true, true] or [false,
                // false] fail.
                if (!isTopFaces.First())
                {
                    //remove the lost one
                    isTopFaces.RemoveAt(0);
                    if (isTopFaces.Count==1&&!isTopFaces.Contains(false))
                    {
                        GPileCapConeType2Params profile = new GPileCapConeType2Params();
                        profile.A = tuples.First()[0];
                        profile.B = tuples.First()[1];
                        profile.A1 = tuples.First()[2];
                        profile.B1 = tuples.First()[3];
                        profile.H = tuples.First()[4];
                        profile.H1 = tuples.First()[5];
                        profile.Bottom = tuples.First()[6];
                        profile.Id = 55;
                        GParametricPileCapUnit unit = new GParametricPileCapUnit();
                        unit.Parameter = profile;
                        unit.Bottom = horFaceOrigins.Last().Z;
                        units.Add(unit);
                        minPoint = horFaceOrigins.Last();
                        maxPoint = horFaceOrigins.First();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    //6 faces different height
                    if (!isTopFaces.Contains(false))
                    {
                        //create multi sectionheight
                        for (int i = tuples.Count - 1; i >= 0; --i)
                        {
                            // Tuples are walked from last to first, so units are added in the
                            // reverse of the sorted face order. Each unit is one box section cut
                            // from that segment's top face.
                            PlanarFace face = topFaces.ElementAt(i);
                            // The insert point is the horizontal origin whose Z matches the face
                            // origin Z, so the outline is stored relative to that point.
                            GSectionProfile pro = createProfile(face, horFaceOrigins.FirstOrDefault(e => MathUtil.CompareValue(topFaces[i].Origin.Z, e.Z) == 0));
                            // An equal profile from an earlier pile cap of the same type replaces
                            // the new one, so caps of one type share profile objects.
                            GSectionProfile cacheSec = getCacheSection(pro);
                            GSectionPileCapUnit unit = new GSectionPileCapUnit();
                            if (null == cacheSec)
                            {
                                unit.Profile = pro;
                            }
                            else
                            {
                                unit.Profile = cacheSec;
                            }
                            // Overwritten on each pass, so the angle returned is that of the
                            // profile built last, which belongs to the first tuple.
                            angle = pro.RotateAngle;
                            // Height is tuple entry 2 (the centre-to-centre height), and Bottom is
                            // the last entry (the bottom centre Z).
                            unit.Height = tuples[i][2];
                            unit.Bottom = tuples[i].Last();
                            units.Add(unit);
                        }
                        minPoint = horFaceOrigins.Last();
                        maxPoint = horFaceOrigins.First();
                        return true;
                    }
                    else//one slope ,one not
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a section profile from the first edge loop of the face, moved so that insertPt
        /// lands on the origin. A rectangle is tested before a circle, and any other outline
        /// becomes a generic profile.
        /// </summary>
        GSectionProfile createProfile(PlanarFace face, XYZ insertPt)
        {
            List<Curve> crvs = new List<Curve>();
            // Translating by zero minus insertPt shifts every curve so the insert point becomes
            // (0,0,0); the profile's InsertPt is then set to zero to match.
            Transform trans = Transform.CreateTranslation(XYZ.Zero - insertPt);
            foreach (var item in face.GetEdgesAsCurveLoops().First())
            {
                var newCrv = item.CreateTransformed(trans);
                crvs.Add(newCrv);
            }
            // A rectangle outline gives width, height and its own rotation, and a circle gives its
            // radius; only the generic case takes the element rotation from convert.
            bool isRect = GeometryUtil.IsRect(crvs);
            double radius = 0;
            bool isCircle = GeometryUtil.IsCircle(crvs, ref radius);

            GSectionProfile profilePro = null;
            if (isRect)
            {
                double w = 0, h = 0, angle = 0;
                GeometryUtil.GetRectSection(crvs, ref w, ref h, ref angle);
                profilePro = new GRectSectionProfile() { Width = w, Height = h, RotateAngle = angle };
            }
            else if (isCircle)
            {
                profilePro = new GCircleSectionProfile() { Radius = radius };
            }
            else
            {
                profilePro = new GSectionProfile();
                profilePro.RotateAngle = _elementAngle;
            }

            // GetBenchMarkSection turns the moved curves into the stored edge list, whichever
            // profile type was built.
            profilePro.InsertPt = XYZ.Zero;
            profilePro.Edges = profilePro.GetBenchMarkSection(crvs);


            return profilePro;
        }

        /// <summary>
        /// Searches already converted draw objects for a pile cap from the same document with the
        /// same element type id. It returns the first of that cap's distinct section profiles that
        /// Compare reports as equal to the given one, or null.
        /// </summary>
        GSectionProfile getCacheSection(GSectionProfile profile)
        {
            // This filter reads _cacheObj, so it relies on convert having set it for the current
            // element.
            var v = GDatabase.Instance().DrawObjects.Where(e => e.Origin.DocId == _cacheObj.DocId && e is GPileCap && e.Origin.RvtEle.GetTypeId().IntegerValue == _cacheObj.RvtEle.GetTypeId().IntegerValue).ToList();
            if (null == v || v.Count == 0)
            {
                return null;
            }

            // Only the first matching cap is searched, and each of its units is read as a
            // GSectionPileCapUnit.
            IList<GPileCap> caps = v.OfType<GPileCap>().ToList();

            // SectionComparer.Comparer removes duplicates, so each distinct profile is compared
            // only once.
            HashSet<GSectionProfile> pros = new HashSet<GSectionProfile>(SectionComparer.Comparer);
            foreach (var item in caps.First().Units)
            {
                pros.Add((item as GSectionPileCapUnit).Profile);
            }
            foreach (var item in pros)
            {
                if (item.Compare(profile, true))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the planar faces of every non-null solid, skips curved faces, and sorts them
        /// with FoundationOperation.CompareFace. The index ranges used by both analysis methods
        /// depend on this order.
        /// </summary>
        private void GetSortedFaces(List<Solid> solids, ref List<PlanarFace> faces)
        {
            foreach (Solid solid in solids)
            {
                if (null == solid)
                {
                    continue;
                }

                foreach (Face face in solid.Faces)
                {
                    PlanarFace planar = face as PlanarFace;

                    if (null == planar)
                    {
                        continue;
                    }

                    faces.Add(planar);
                }
            }

            faces.Sort(FoundationOperation.CompareFace);
        }

        /// <summary>
        /// Chooses the shape model from the horizontal faces found among the sorted faces, and
        /// returns false whenever none applies.
        /// </summary>
        private bool parseSolid(List<Solid> solids, ref List<GPileCapUnit> units, ref XYZ minPoint, ref XYZ maxPoint,ref double angle)
        {
            bool isOk = true;
            List<PlanarFace> geometryFaces = new List<PlanarFace>();
            GetSortedFaces(solids, ref geometryFaces);

            List<int> horFaceIndexs = new List<int>();
            List<XYZ> horFaceOrigins = new List<XYZ>();

            // horFaceIndexs holds the positions of horizontal faces within the sorted list, and
            // horFaceOrigins holds their origins in matching order.
            FoundationOperation.GetPlanesInfo(geometryFaces, ref horFaceIndexs, ref horFaceOrigins);
            // Fewer than two horizontal faces cannot bound any unit.
            if (horFaceIndexs.Count < 2)
            {
                return false;
            }

            if (horFaceIndexs.Count == 2)
            {
                double l = geometryFaces.ElementAt(horFaceIndexs[0]).Area;
                double w = geometryFaces.ElementAt(horFaceIndexs[1]).Area;
                // Equal top and bottom areas point to a straight prism. It is accepted only if
                // every face is within 3 degrees of horizontal or is vertical, and the two origins
                // lie within 3 degrees of a vertical line.
                if (MathUtil.CompareValue(l, w) == 0)
                {
                    foreach (var item in geometryFaces)
                    {
                        PlanarFace planar = item;
                        if (null != planar)
                        {
                            XYZ normal = MultiVersionFunctions.GetPlanceFaceNormal(planar);
                            if (!GeometryUtil.IsParallel(normal, XYZ.BasisZ, GlobalDefine.DEG2RAD* 3.0) && !GeometryUtil.IsPerpendicular(normal, XYZ.BasisZ))
                            {
                                return false;
                            }
                        }
                    }
                    var v = horFaceOrigins[0] - horFaceOrigins[1];
                    if (!GeometryUtil.IsParallel(v, XYZ.BasisZ, GlobalDefine.DEG2RAD* 3.0))
                    {
                        return false;
                    }
                    //Construct a section height
                    GSectionProfile profile = createProfile(geometryFaces[horFaceIndexs[1]], horFaceOrigins.Last());
                    // The profile is cut from the second horizontal face and stored relative to
                    // the last origin, then swapped for a cached equal profile when one exists.
                    GSectionProfile cacheSec = getCacheSection(profile);
                    GSectionPileCapUnit unit = new GSectionPileCapUnit();
                    // For example, origins at Z 3 and 1 give a unit 2 tall with its bottom at 1.
                    unit.Height = horFaceOrigins.First().Z - horFaceOrigins.Last().Z;
                    unit.Bottom = horFaceOrigins.Last().Z;
                    if (null == cacheSec)
                    {
                        unit.Profile = profile;
                    }
                    else
                    {
                        unit.Profile = cacheSec;
                    }
                    angle = profile.RotateAngle;
                    units.Add(unit);

                    minPoint = horFaceOrigins.Last();
                    maxPoint = horFaceOrigins.First();

                    return true;
                }
            }

            // Equal areas that fail no check above never reach this point; unequal areas and three
            // or more horizontal faces must first pass IsSameOrigin.
            bool isSameOrigin = FoundationOperation.IsSameOrigin(horFaceOrigins);
            if (!isSameOrigin)
            {
                return false;
            }

            int count = horFaceIndexs.Count;
            if (2 == count)
            {
                GPileCapUnit unit = new GPileCapUnit();
                // The unit is added even when analysisDoubleFace fails; convert then ignores the
                // list and uses the base conversion.
                isOk = analysisDoubleFace(geometryFaces, horFaceIndexs, horFaceOrigins, ref unit, ref minPoint, ref maxPoint);
                units.Add(unit);
            }
            else
            {
                // With three or more horizontal faces, the units, both points and the angle are
                // all filled by analysisMultiFace.
                isOk = analysisMultiFace(geometryFaces, horFaceIndexs, horFaceOrigins, ref units, ref minPoint, ref maxPoint,ref angle);
            }

            return isOk;
        }
    }
}
