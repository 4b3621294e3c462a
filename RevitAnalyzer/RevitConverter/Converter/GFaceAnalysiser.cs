/*
 * Turns one cached Revit element into drawing objects: floors, roof bases and ceilings, or any
 * other element with solid geometry, are split into per-solid face profiles, and each profile
 * becomes a flat, oblique, arc or cone slab, or a plain object carrying raw geometry.
 * AnalysisFaceElement is the entry point; it builds FaceProfileInfo lists through
 * GetSysFamilyFaces or GetRegularFaces, classifies each profile and fills it through
 * AmendSlabInfo, AmendArcSlabInfo or SetConeSlabInfo. When the element has exterior or interior
 * layers and is not a decorate type, the slab is reduced to its core and the layers become child
 * finish objects. All steps read the shared GCacheObject.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.RevitConverter.Entity;
using Revit2GFCOperation;
using RevitGeometryUtil;
using GSolid = Autodesk.Revit.DB.Solid;


namespace RevitAnalyzer.RevitConverter.Converter
{
    /// <summary>
    /// Holds one GCacheObject per instance, and every private step reads that same cached object
    /// and profile list, so one instance serves one element; AnalysisFaceElement is the only public
    /// method.
    /// </summary>
    public class GFaceAnalysiser
    {

        /// <summary>
        /// Starts true in the constructor; AmendFlatSlabInfo and AmendArcLoop overwrite it with
        /// false for Ceiling, FloorFinish, HungCeiling and Roof element types, and while it is
        /// false a slab keeps its full thickness and no finish children are made.
        /// </summary>
        public bool IsNeedSplit
        {
            get;
            set;
        }
        /// <summary>
        /// Cached source element: RvtEle, Transform, DocId, ElementType and GetGeometryObjects are
        /// read from it by nearly every step, so all results describe exactly this one element.
        /// </summary>
        private GCacheObject _curObj;
        /// <summary>
        /// Profiles built by the last AnalysisFaceElement call; each entry holds one solid, that
        /// solid's faces and the faces chosen as its top and bottom.
        /// </summary>
        private List<FaceProfileInfo> _profileInfos;
        /// <summary>
        /// No geometry is read here; all analysis waits for AnalysisFaceElement.
        /// </summary>
        public GFaceAnalysiser(GCacheObject obj)
        {
            _curObj = obj;
            IsNeedSplit = true;
        }

        /// <summary>
        /// Collects the host object's top and bottom faces through HostObjectUtils references.
        /// References that do not resolve to a Face are skipped, so a list can end up shorter than
        /// the reference list or empty; the only false return is for elements that are not
        /// HostObjects, and faces are appended to the caller's lists without clearing them.
        /// </summary>
        private bool GetTopBottomFace(Element element, ref List<Face> topFaces, ref List<Face> bottomFaces)
        {
            HostObject hostObject = element as HostObject;
            if (null == hostObject)
            {
                return false;
            }
            IList<Reference> topReferences = HostObjectUtils.GetTopFaces(hostObject);
            foreach (Reference reference in topReferences)
            {
                // The face is resolved from the host itself; later matching moves such faces by
                // the cached transform before comparing them with solid faces.
                GeometryObject geometryObject = hostObject.GetGeometryObjectFromReference(reference);
                Face face = geometryObject as Face;
                if (null != face)
                {
                    topFaces.Add(face);
                }
            }
            IList<Reference> bottomReferences = HostObjectUtils.GetBottomFaces(hostObject);
            foreach (Reference reference in bottomReferences)
            {
                GeometryObject geometryObject = hostObject.GetGeometryObjectFromReference(reference);
                Face face = geometryObject as Face;
                if (null != face)
                {
                    bottomFaces.Add(face);
                }
            }
           
            return true;
        }

        /// <summary>
        /// Fills a single-solid profile's top and bottom lists with the profile solid's own faces
        /// that match the host's top and bottom faces; a host face with no match is added as it is.
        /// If the element is not a HostObject the lists stay empty.
        /// </summary>
        private void SetSysFamilyProfileInfo(Element element,ref FaceProfileInfo profileInfo)
        {
            List<Face> topFaces = new List<Face>();
            List<Face> bottomFaces = new List<Face>();
            if (!GetTopBottomFace(element, ref topFaces, ref bottomFaces))
            {
                return;
            }
            bool isMatch = true;
            // Loose matching is chosen from the top face count alone and then used for the bottom
            // faces as well; the solid overload of FindTopBottomFace also looks at the bottom
            // count.
            if (topFaces.Count == 1)
            {
                isMatch = false;
            }
            foreach (Face topFace in topFaces)
            {
                Face originalFace = GetOriginalFace(topFace, profileInfo.Solid, _curObj.Transform, isMatch);
                profileInfo.TopFaces.Add(originalFace);
            }
            foreach (Face bottomFace in bottomFaces)
            {
                Face originalFace = GetOriginalFace(bottomFace, profileInfo.Solid, _curObj.Transform, isMatch);
                profileInfo.BottomFaces.Add(originalFace);
            }
        }

        /// <summary>
        /// Decides whether face, after being moved by mat, coincides with compareFace taken from a
        /// solid; only face is moved, compareFace is used as it is. Faces of different runtime
        /// types never match. Planar faces compare origin, normal, edge directions and, when both
        /// outer loops hold arcs, their largest arcs; cylindrical faces compare origin and
        /// first-arc radius; conical faces compare both. Any other face type returns false.
        /// </summary>
        private bool IsFaceIdentical(Face face, Face compareFace, Transform mat, bool isMatched = true)
        {
            if (face.GetType() != compareFace.GetType())
            {
                return false;
            }
            if (face.GetType() == typeof(PlanarFace))
            {
                PlanarFace planarFace = face as PlanarFace;
                if (null == planarFace)
                {
                    return false;
                }
                // Origin is moved with OfPoint and normal with OfVector, because one is a position
                // and the other a direction.
                XYZ origin = planarFace.Origin;
                XYZ normal = MultiVersionFunctions.GetPlanceFaceNormal(planarFace);
                if (!mat.IsIdentity)
                {
                    origin = mat.OfPoint(origin);
                    normal = mat.OfVector(normal);
                }
                // The normal is normalized after transforming, so a transform that scales vectors
                // cannot spoil the IsAlmostEqualTo comparison below.
                normal = normal.Normalize();
                // Edge direction vectors are moved as well, since their first and last entries are
                // checked for parallelism against the compare face's.
                List<XYZ> vectors = MultiVersionFunctions.GetPlanarFaceVector(planarFace);
                if (!mat.IsIdentity)
                {
                    for (int i = 0; i < vectors.Count; i++)
                    {
                        vectors[i] = mat.OfVector(vectors[i]);
                    }
                }
                PlanarFace comparePlanarFace = compareFace as PlanarFace;
                if (null == comparePlanarFace)
                {
                    return false;
                }
                XYZ compareOrigin = comparePlanarFace.Origin;
                XYZ compareNormal = MultiVersionFunctions.GetPlanceFaceNormal(comparePlanarFace);
                compareNormal = compareNormal.Normalize();
                List<XYZ> compareVectors = MultiVersionFunctions.GetPlanarFaceVector(comparePlanarFace);
                // Loose mode: with isMatched false, a compareFace with the same normal and an
                // origin height that compares equal is accepted at once, before the area and
                // outline checks. E.g. a top face at Z 3.0 matches any solid face with normal +Z
                // whose origin Z compares equal to 3.0, whatever its outline.
                if (!isMatched)
                {
                    if (normal.IsAlmostEqualTo(compareNormal) && MathUtil.CompareValue(origin.Z, compareOrigin.Z) == 0)
                    {
                        return true;
                    }
                }
                // Areas must agree within 5% of face's area: for an area of 20, a compare face of
                // 20.9 passes and one of 21.5 is rejected. In loose mode this check also runs when
                // the height test failed.
                if (Math.Abs(face.Area - compareFace.Area) > face.Area * 0.05)
                {
                    return false;
                }
                // A strict match needs equal origin and normal, and the first and last edge
                // vectors only have to pass IsVecParallel with tolerance 1e-6, not be equal.
                if (origin.IsAlmostEqualTo(compareOrigin)
                    && normal.IsAlmostEqualTo(compareNormal)
                    && GeometryUtil.IsVecParallel(vectors.First(), compareVectors.First(), 0.000001d)
                    && GeometryUtil.IsVecParallel(vectors.Last(), compareVectors.Last(), 0.000001d))
                {
                    IList<CurveLoop> sourceLoops = face.GetEdgesAsCurveLoops();
                    IList<CurveLoop> compareLoops = compareFace.GetEdgesAsCurveLoops();
                    // Planar faces with arcs in both outer loops can share origin, normal and edge
                    // directions yet differ in outline, so the largest-radius arc of each first
                    // loop must also coincide, with Intersect returning Equal. When either loop
                    // has no arc the face is accepted without that check.
                    if (sourceLoops.First().Any(x => x is Autodesk.Revit.DB.Arc) && compareLoops.First().Any(x => x is Autodesk.Revit.DB.Arc))
                    {
                        IList<CurveLoop> edgeLoops = sourceLoops;
                        if (!mat.IsIdentity)
                        {
                            edgeLoops = CurveUtils.TransformLoops(sourceLoops, mat);
                        }
                        // Keeps the arc of greatest radius; among arcs of equal radius the first
                        // one seen stays.
                        Arc outerArc = null;
                        foreach (Curve curve in edgeLoops.First())
                        {
                            if (curve is Arc)
                            {
                                if (null == outerArc)
                                {
                                    outerArc = curve as Arc;
                                }
                                else if (outerArc.Radius < (curve as Arc).Radius)
                                {
                                    outerArc = curve as Arc;
                                }
                            }
                        }

                        Arc outerCompareArc = null;
                        foreach (Curve curve in compareLoops.First())
                        {
                            if (curve is Arc)
                            {
                                if (null == outerCompareArc)
                                {
                                    outerCompareArc = curve as Arc;
                                }
                                else if (outerCompareArc.Radius < (curve as Arc).Radius)
                                {
                                    outerCompareArc = curve as Arc;
                                }
                            }
                        }
                        SetComparisonResult setResult=outerArc.Intersect(outerCompareArc);
                        if (setResult== SetComparisonResult.Equal)
                        {
                            return true;
                        }
                        return false;
                    }
                    return true;
                }
            }
            else if (face.GetType() == typeof(CylindricalFace))
            {
                CylindricalFace cylinderFace = face as CylindricalFace;
                if (null == cylinderFace)
                {
                    return false;
                }
                XYZ origin = cylinderFace.Origin;
                Curve curve = face.GetEdgesAsCurveLoops().First().FirstOrDefault(x => x is Arc);
                double radius = 0;
                if (null != curve)
                {
                    Arc arc = curve as Arc;
                    radius = arc.Radius;
                }
                if (!mat.IsIdentity)
                {
                    origin = mat.OfPoint(origin);
                }
                CylindricalFace compareCylinderFace = compareFace as CylindricalFace;
                if (null == compareCylinderFace)
                {
                    return false;
                }
                XYZ compareOrigin = compareCylinderFace.Origin;
                Curve compareCurve = compareCylinderFace.GetEdgesAsCurveLoops().First().FirstOrDefault(x => x is Arc);
                double compareRadius = 0;
                if (null != compareCurve)
                {
                    Arc compareArc = compareCurve as Arc;
                    compareRadius = compareArc.Radius;
                }
                if (origin.IsAlmostEqualTo(compareOrigin) && MathUtil.CompareValue(radius, compareRadius) == 0)
                {
                    return true;
                }
            }
            else if (face.GetType() == typeof(ConicalFace))
            {
                ConicalFace coneFace = face as ConicalFace;
                if (null == coneFace)
                {
                    return false;
                }
                XYZ origin = coneFace.Origin;
                Curve curve = face.GetEdgesAsCurveLoops().First().FirstOrDefault(x => x is Arc);
                double radius = 0;
                if (null != curve)
                {
                    Arc arc = curve as Arc;
                    radius = arc.Radius;
                }
                if (!mat.IsIdentity)
                {
                    origin = mat.OfPoint(origin);
                }

                ConicalFace compareConeFace = compareFace as ConicalFace;
                if (null == compareConeFace)
                {
                    return false;
                }
                XYZ compareOrigin = compareConeFace.Origin;
                Curve compareCurve = compareConeFace.GetEdgesAsCurveLoops().First().FirstOrDefault(x => x is Arc);
                double compareRadius = 0;
                if (null != compareCurve)
                {
                    Arc arc = compareCurve as Arc;
                    compareRadius = arc.Radius;
                }
                if (origin.IsAlmostEqualTo(compareOrigin) && MathUtil.CompareValue(radius, compareRadius) == 0)
                {
                    IList<CurveLoop> sourceLoops = face.GetEdgesAsCurveLoops();
                    IList<CurveLoop> compareLoops = compareFace.GetEdgesAsCurveLoops();
                    if (sourceLoops.First().Any(x => x is Arc) && compareLoops.First().Any(x => x is Arc))
                    {
                        IList<CurveLoop> edgeLoops = sourceLoops;
                        if (!mat.IsIdentity)
                        {
                            edgeLoops = CurveUtils.TransformLoops(sourceLoops, mat);
                        }
                        Arc outerArc = null;
                        foreach (Curve curveIter in edgeLoops.First())
                        {
                            if (curveIter is Arc)
                            {
                                if (null == outerArc)
                                {
                                    outerArc = curveIter as Arc;
                                }
                                else if (outerArc.Radius < (curveIter as Arc).Radius)
                                {
                                    outerArc = curveIter as Arc;
                                }
                            }
                        }

                        Arc outerCompareArc = null;
                        foreach (Curve curveIter in compareLoops.First())
                        {
                            if (curveIter is Arc)
                            {
                                if (null == outerCompareArc)
                                {
                                    outerCompareArc = curveIter as Arc;
                                }
                                else if (outerCompareArc.Radius < (curveIter as Arc).Radius)
                                {
                                    outerCompareArc = curveIter as Arc;
                                }
                            }
                        }
                        SetComparisonResult setResult = outerArc.Intersect(outerCompareArc);
                        if (setResult == SetComparisonResult.Equal)
                        {
                            return true;
                        }
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Assigns host top and bottom faces to one split solid. Each host face is looked up among
        /// the solid's faces and, when none matches, the host face itself is stored, so each
        /// profile gets exactly one top entry per host top face and one bottom entry per host
        /// bottom face. The loose flag set for a single top face is not reset, so bottom faces are
        /// matched loosely when either list has one face.
        /// </summary>
        private void FindTopBottomFace(GSolid solid, List<Face> topFaces,
            List<Face> bottomFaces, Transform mat, ref FaceProfileInfo faceInfo)
        {
            bool isMatched = true;
            if (topFaces.Count == 1)
            {
                isMatched = false;
            }
            foreach (Face topFace in topFaces)
            {
                Face originalFace = GetOriginalFace(topFace, solid, mat, isMatched);
                faceInfo.TopFaces.Add(originalFace);
            }
            if (bottomFaces.Count == 1)
            {
                isMatched = false;
            }
            foreach (Face bottomFace in bottomFaces)
            {
                Face originalFace = GetOriginalFace(bottomFace, solid, mat, isMatched);
                faceInfo.BottomFaces.Add(originalFace);
            }
        }
        /// <summary>
        /// Builds one profile per split solid, holding all of that solid's faces plus the host top
        /// and bottom faces mapped onto it; profiles are appended to faceInfos in solid order.
        /// </summary>
        private void AllocateFaces(List<GSolid> splitSolds, List<Face> topFaces,
            List<Face> bottomFaces, Transform mat, ref List<FaceProfileInfo> faceInfos)
        {
            foreach (GSolid solid in splitSolds)
            {
                FaceProfileInfo profileInfo = new FaceProfileInfo();
                profileInfo.Solid = solid;
                profileInfo.Faces.AddRange(solid.Faces.Cast<Face>().Select(face => face).ToList());
                FindTopBottomFace(solid, topFaces,
                    bottomFaces, mat, ref profileInfo);
                faceInfos.Add(profileInfo);
            }
        }

        /// <summary>
        /// True only for RoofBase elements whose cached DocId is not -1 and whose cached geometry
        /// object count is neither 1 nor the host's top face count; a failed HostObject cast also
        /// yields true. It reads the top faces on every call, and several callers call it again
        /// rather than storing the result.
        /// </summary>
        protected bool isLinkInstanceRoofBase(Element element)
        {
            if (element is RoofBase && _curObj.DocId != -1)
            {
                List<GeometryObject> geomObjs = _curObj.GetGeometryObjects();

                HostObject hostObject = element as HostObject;
                if (hostObject == null)
                {
                    return true;
                }

                if (geomObjs.Count == 1 || geomObjs.Count == HostObjectUtils.GetTopFaces(hostObject).Count)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds profiles for floors, roof bases and ceilings. Solids come from the cached
        /// geometry or, if there are none, from the element's Fine geometry moved by the cached
        /// transform; one solid gives one profile through SetSysFamilyProfileInfo and several
        /// solids are split through AllocateFaces. Null means no solid was found or host faces
        /// could not be read.
        /// </summary>
        private List<FaceProfileInfo> GetSysFamilyFaces(Element element)
        {
            List<GeometryObject> geomObjs = _curObj.GetGeometryObjects();
            List<FaceProfileInfo> profileInfos = null;
            bool canSplitFaces = true;
            if (isLinkInstanceRoofBase(element))
            {
                List<Face> top = new List<Face>();
                List<Face> bottom = new List<Face>();
                if (GetTopBottomFace(element, ref top, ref bottom))
                {
                    // The count test repeats the one in isLinkInstanceRoofBase but with the
                    // resolved top face count, which can be smaller than the reference count; if
                    // it now passes, normal solid splitting follows.
                    if (geomObjs.Count == 1 || geomObjs.Count == top.Count)
                    {
                        canSplitFaces = true;
                    }
                    else
                    {
                        canSplitFaces = false;
                        // This profile's Solid is not assigned, and its Faces hold only the host
                        // top and bottom faces rather than a solid's faces.
                        FaceProfileInfo p = new FaceProfileInfo();
                        p.TopFaces = top;
                        p.BottomFaces = bottom;
                        p.Faces.AddRange(top);
                        p.Faces.AddRange(bottom);

                        profileInfos = new List<FaceProfileInfo>();
                        profileInfos.Add(p);
                        
                        return profileInfos;
                    }
                }
                else
                {
                    return null;
                }
            }
            if (canSplitFaces)
            {
                List<GSolid> solids = new List<GSolid>();
                foreach (GeometryObject geomObj in geomObjs)
                {
                    GSolid solid = geomObj as GSolid;
                    if (null != solid)
                    {
                        solids.Add(solid);
                    }
                }
                int solidCount = solids.Count;
                // Cached geometry held no solids, so the element geometry is read again at Fine
                // detail; only solids with at least one face are kept.
                if (solidCount == 0)
                {
                    Options op = new Options();
                    op.DetailLevel = ViewDetailLevel.Fine;
                    GeometryElement ge = element.get_Geometry(op);
                    if (ge != null)
                    {
                        // GetTransformed returns a new element, which replaces ge, so the solids
                        // below are in the transformed coordinates.
                        ge = ge.GetTransformed(_curObj.Transform);
                        List<GSolid> solidlist = new List<GSolid>();
                        foreach (GeometryObject go in ge)
                        {
                            if (go != null && go is GSolid)
                            {
                                GSolid geometrySolid = go as GSolid;
                                if (geometrySolid.Faces.Size > 0)
                                {
                                    solidlist.Add(geometrySolid);
                                }
                            }
                        }
                        solids.AddRange(solidlist);
                    }
                    // Still no solid: returning null makes AnalysisFaceElement fall back to
                    // getRoofBase or to the raw geometry.
                    if (solids.Count == 0)
                    {
                        return null;
                    }
                    solidCount = solids.Count;
                }
                // One solid: host faces are matched against it by SetSysFamilyProfileInfo, using
                // the cached instance transform.
                if (solidCount == 1)
                {
                    FaceProfileInfo profileInfo = new FaceProfileInfo();
                    profileInfo.Solid = solids.First();
                    profileInfo.Faces.AddRange(solids.First().Faces.Cast<Face>().Select(face => face).ToList());
                    SetSysFamilyProfileInfo(element, ref profileInfo);
                    profileInfos = new List<FaceProfileInfo>();
                    profileInfos.Add(profileInfo);
                }
                else if (solidCount > 1)
                {
                    HostObject hostObject = element as HostObject;
                    if (null == hostObject)
                    {
                        return null;
                    }
                    List<Face> topFaces = new List<Face>();
                    List<Face> bottomFaces = new List<Face>();
                    if (!GetTopBottomFace(element, ref topFaces, ref bottomFaces))
                    {
                        return null;
                    }
                    profileInfos = new List<FaceProfileInfo>();
                    AllocateFaces(solids, topFaces, bottomFaces, _curObj.Transform, ref profileInfos);
                }
                return profileInfos;
            }
            return null;

        }

        /// <summary>
        /// True when every face origin Z lies within 1e-6 of the first face's; empty and
        /// single-item lists return true. E.g. heights 3.0 and 3.0000005 pass, while 3.0 and 3.01
        /// fail.
        /// </summary>
        private bool IsOnSameHeight(List<PlanarFace> listPlanarFaces)
        {
            double heightSource = 0;
            for (int i = 0; i < listPlanarFaces.Count; i++)
            {
                if (i == 0)
                {
                    heightSource = listPlanarFaces[i].Origin.Z;
                }
                else
                {
                    if (Math.Abs(listPlanarFaces[i].Origin.Z - heightSource) > 0.000001)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Takes the planar faces whose normal Z equals 1 or -1 within 1e-6 as top and bottom. A
        /// list whose faces sit at more than one height is emptied, so a stepped top gives no top
        /// faces while the bottom list is judged on its own.
        /// </summary>
        private void FindTopBottomFace(List<Face> faces,ref List<PlanarFace> topFaces,ref List<PlanarFace> bottomFaces)
        {
            List<PlanarFace> planarFaces = faces.OfType<PlanarFace>().ToList();
            foreach (PlanarFace planarFace in planarFaces)
            {

                double get = MultiVersionFunctions.GetPlanceFaceNormal(planarFace).Z;
                if (MathUtil.IsAlmostEqual(get, 1, 0.000001))
                {
                    topFaces.Add(planarFace);
                }
                else if (MathUtil.IsAlmostEqual(get, -1, 0.000001))
                {
                    bottomFaces.Add(planarFace);
                }
            }
            bool isTopSamelevel=IsOnSameHeight(topFaces);
            if(!isTopSamelevel)
            {
                topFaces.Clear();
            }
            bool isBottomSamelevel = IsOnSameHeight(bottomFaces);
            if (!isBottomSamelevel)
            {
                bottomFaces.Clear();
            }
        }
        /// <summary>
        /// Used for elements other than floors, roof bases and ceilings: each solid in the cached
        /// geometry becomes a profile whose top and bottom faces are its horizontal planar faces.
        /// Returns null only when there is no solid; a solid without qualifying faces still gives a
        /// profile, with empty top and bottom lists.
        /// </summary>
        private List<FaceProfileInfo> GetRegularFaces(Element element)
        {
            List<GSolid> solids = new List<GSolid>();
            List<GeometryObject> geomObjs = _curObj.GetGeometryObjects();
            foreach (GeometryObject geomObj in geomObjs)
            {
                GSolid solid = geomObj as GSolid;
                if (null != solid)
                {
                    solids.Add(solid);
                }
            }
            if (solids.Count == 0)
            {
                return null;
            }
            List<FaceProfileInfo> profileInfos = new List<FaceProfileInfo>();
            foreach (GSolid solid in solids)
            {
                FaceProfileInfo itemProfile = new FaceProfileInfo();
                itemProfile.Solid = solid;
                List<Face> faces = solid.Faces.Cast<Face>().Select(face => face).ToList();
                itemProfile.Faces.AddRange(faces);
                List<PlanarFace> topFaces = new List<PlanarFace>();
                List<PlanarFace> bottomFaces = new List<PlanarFace>();
                FindTopBottomFace(itemProfile.Faces, ref topFaces,ref bottomFaces);
                foreach(PlanarFace face in topFaces)
                {
                    itemProfile.TopFaces.Add(face);
                }
                foreach (PlanarFace face in bottomFaces)
                {
                    itemProfile.BottomFaces.Add(face);
                }

                profileInfos.Add(itemProfile);
            }
            return profileInfos;
        }

        /// <summary>
        /// Ceiling, FloorFinish, HungCeiling and Roof element types are not split into core and
        /// finish layers; all others are.
        /// </summary>
        private bool isDecorateElement(GElementType elementType)
        {
            if (elementType == GElementType.Ceiling ||
                    elementType == GElementType.FloorFinish ||
                    elementType == GElementType.HungCeiling ||
                    elementType == GElementType.Roof)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Records the extrusion parameters on the slab first, so they stay set even if building
        /// the solid throws. On success the slab's geometry is replaced by the extruded solid,
        /// moved by the cached transform when DocId is not -1; on any exception the previous
        /// geometry is left untouched.
        /// </summary>
        private void SetSolidCreationInfo(IList<CurveLoop> loops, XYZ transDirect,double solidWidth, ref GSlab gSlab)
        {
            GExtrusionSolidCreation solidCreationInfo = new GExtrusionSolidCreation();
            solidCreationInfo.CurveLoops = loops;
            solidCreationInfo.ExtendDirect = transDirect;
            solidCreationInfo.ExtendThickness = solidWidth;
            gSlab.SolidCreation = solidCreationInfo;
            try
            {
                GSolid createSolid = GeometryCreationUtilities.CreateExtrusionGeometry(loops, transDirect, solidWidth);
                if (_curObj.DocId != -1)
                {
                    createSolid = MultiVersionFunctions.CreateTransfomSolid(createSolid, _curObj.Transform);
                }
                gSlab.Geometries.Clear();
                gSlab.Geometries.Add(createSolid);
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// 设置Slab的坐标矩阵信息
        /// </summary>
        /// <param name="topFace"></param>
        /// <param name="topMat"></param>
        /// <param name="botMat"></param>
        /// <param name="topFaceMaxPt"></param>
        /// <param name="topFaceMinPt"></param>
        /// <param name="botFaceMinPt"></param>
        /// <param name="gSlab"></param>
        private void AmendTransInfo(PlanarFace topFace,Transform topMat,Transform botMat,
                                    XYZ topFaceMaxPt,XYZ topFaceMinPt,XYZ botFaceMinPt,GSlab gSlab
                                    )
        {
            #region 设置高度
            // Top elevations come from the top face's min and max points moved by topMat and the
            // bottom elevation from the bottom min point moved by botMat; shifting a core or
            // finish layer is done purely through these translations, e.g. a 0.1 downward topMat
            // turns a top Z of 0.8 into 0.7.
            if (topMat.IsIdentity)
            {
                gSlab.TopFaceMinElev = topFaceMinPt.Z;
                gSlab.TopFaceMaxElev = topFaceMaxPt.Z;
            }
            else
            {

                XYZ transPt = topMat.OfPoint(topFaceMinPt);
                gSlab.TopFaceMinElev = transPt.Z;
                XYZ transPt2 = topMat.OfPoint(topFaceMaxPt);
                gSlab.TopFaceMaxElev = transPt2.Z;
            }
            // Oblique slabs also get their matrix from the top face combined with topMat, so each
            // layer's matrix follows its own shifted top.
            if (gSlab.GeoType == SlabGeoType.eObliqueSlab)
            {
                gSlab.ObliqueMatrix = GFaceConverterHelper.GetCoordinates3DtTransform(topFace, topMat, Transform.Identity);
            }
            if (botMat.IsIdentity)
            {
                gSlab.BottomFaceMinElev = botFaceMinPt.Z;
            }
            else
            {
                XYZ transPt = botMat.OfPoint(botFaceMinPt);
                gSlab.BottomFaceMinElev = transPt.Z;
            }
            #endregion
        }

        /// <summary>
        /// Joins the two surface lists from DORLETORSlabOperation, the false call first; callers
        /// take the first entry for the exterior finish and the last for the interior finish, so
        /// this order matters.
        /// </summary>
        private List<SurfaceInfo> getDecorateSurfaceInfo(Element ele)
        {
            List<SurfaceInfo> surfaces = new List<SurfaceInfo>();
            surfaces.AddRange(DORLETORSlabOperation.GetFloorSurfaceInfo(ele, false));
            surfaces.AddRange(DORLETORSlabOperation.GetFloorSurfaceInfo(ele, true));
            return surfaces;
        }

        /// <summary>
        /// Top face loops, moved by topTransMat when it is not identity; these are the profile
        /// extruded downward for the core solid.
        /// </summary>
        private IList<CurveLoop> getSolidLoops(PlanarFace topFace, Transform topTransMat)
        {
            IList<CurveLoop> loops = null;
            if (topTransMat.IsIdentity)
            {
                loops = topFace.GetEdgesAsCurveLoops();
            }
            else
            {
                loops = CurveUtils.TransformLoops(topFace.GetEdgesAsCurveLoops(), topTransMat);
            }

            return loops;
        }

        /// <summary>
        /// Fills a slab from one paired top and bottom planar face: elevations, top normal,
        /// thickness and outline loops. With exterior or interior layers and IsNeedSplit true, the
        /// slab is reduced to its core, a core solid is extruded and up to two finish children are
        /// appended to childObjs; otherwise it keeps the full thickness and only its loops are set.
        /// </summary>
        private void AmendFlatSlabInfo(PlanarFace topFace,PlanarFace bottomFace,ref GSlab gSlab
            ,ref List<GDrawObject> childObjs)
        {
            // Extreme points are read in face coordinates; they are moved only in the roof-base
            // branch below.
            XYZ pointMinBottom = FaceUtils.GetFaceMinPt(bottomFace);
            XYZ pointMinTop = XYZ.Zero;
            XYZ pointMaxTop = XYZ.Zero;
            FaceUtils.GetFaceExtremePt(topFace, ref pointMinTop, ref pointMaxTop);

            gSlab.TopfaceNormal = MultiVersionFunctions.GetPlanceFaceNormal(topFace);

            #region RoofBase
            // For link-instance roof bases the face points are in the link's own coordinates and
            // are moved by the instance transform. The normal is a direction and is moved with
            // OfVector.
            if (isLinkInstanceRoofBase(_curObj.RvtEle))
            {
                pointMinBottom = _curObj.Transform.OfPoint(pointMinBottom);
                pointMinTop = _curObj.Transform.OfPoint(pointMinTop);
                pointMaxTop = _curObj.Transform.OfPoint(pointMaxTop);
                gSlab.TopfaceNormal = _curObj.Transform.OfVector(gSlab.TopfaceNormal);
            }

            #endregion
            gSlab.TopFaceMaxElev = pointMaxTop.Z;
            gSlab.TopFaceMinElev = pointMinTop.Z;
            gSlab.BottomFaceMinElev = pointMinBottom.Z;
            bool IsSlabEditable = false;//斜楼板
            // Only floors with an enabled SlabShapeEditor count as shape-edited; for them the
            // parameter and layer thicknesses are scaled by the slope cosine below.
            if (gSlab.Origin.RvtEle is Floor)
            {
                Floor floor = gSlab.Origin.RvtEle as Floor;
                if (floor.SlabShapeEditor != null && floor.SlabShapeEditor.IsEnabled)
                {
                    IsSlabEditable = true;
                }
            }
            // The top normal's angle to +Z is folded into 0..π/2 so a downward normal gives the
            // same slope; e.g. a 30° slope gives cos ≈ 0.866, and a vertical face with cos near 0
            // is treated as cos 1 so the later divisions stay finite.
            double angle = MultiVersionFunctions.GetPlanceFaceNormal(topFace).AngleTo(XYZ.BasisZ);
            if (angle > Math.PI / 2.0)
            {
                angle = Math.PI - angle;
            }
            double cosAngle = Math.Cos(angle);

            if (cosAngle < 0.000001)
            {
                cosAngle = 1;
            }
            double linkThickness = 0;
            // Thickness comes from the floor thickness parameter, else the roof one; without
            // either it is the vertical gap between face origins times the slope cosine, e.g.
            // origins 1.0 apart on a 30° slope give 0.866.
            Parameter param = _curObj.RvtEle.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM) ?? _curObj.RvtEle.get_Parameter(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM);
            if (null != param)
            {
                linkThickness = param.AsDouble();
                if (IsSlabEditable)
                {
                    linkThickness *= cosAngle;
                }
            }
            else
            {
                XYZ topnormal = topFace.Origin;
                XYZ bottonormal = bottomFace.Origin;
                double thickness = topnormal.Z - bottonormal.Z;
                linkThickness = thickness * cosAngle;
            }
            // IsNeedSplit is rewritten on every call, so it reflects the last slab processed.
            IsNeedSplit = !isDecorateElement(_curObj.ElementType);

            double exteriorLayersThickness = FaceUtils.GetExteriorLayersThickness(_curObj.RvtEle);
            double interiorLayersThickness = FaceUtils.GetInteriorLayersThickness(_curObj.RvtEle);
            if (IsSlabEditable)
            {
                exteriorLayersThickness *= cosAngle;
                interiorLayersThickness *=cosAngle;
            }
            IList<CurveLoop> globelLoops = null;

            // No layers, or a decorate element: the full thickness is kept and only loops are set;
            // no solid is rebuilt and no children are made.
            if (exteriorLayersThickness + interiorLayersThickness < 0.000001 || !IsNeedSplit)
            {
                gSlab.Thickness = linkThickness;
                // Oblique case: loops are expressed in the top face's own frame through the
                // inverse of ObliqueMatrix; in the roof-base case both the loops and the matrix
                // include the instance transform.
                if (gSlab.GeoType == SlabGeoType.eObliqueSlab)
                {
                    Transform mat = Transform.Identity;
                    if (isLinkInstanceRoofBase(_curObj.RvtEle))
                    {
                        mat = _curObj.Transform;
                        globelLoops = CurveUtils.TransformLoops(topFace.GetEdgesAsCurveLoops(), _curObj.Transform);
                    }
                    else
                    {
                        globelLoops = topFace.GetEdgesAsCurveLoops();
                    }
                    gSlab.ObliqueMatrix = GFaceConverterHelper.GetCoordinates3DtTransform(topFace,
                           Transform.Identity, mat);
                    Transform gSlabObliqueMatrixInverse = gSlab.ObliqueMatrix.Inverse;
                    gSlab.CurveLoops = GFaceConverterHelper.GetObliqueSlabLoop(globelLoops,
                       gSlabObliqueMatrixInverse);
                    return;
                }
                // Flat case: loops stay in model coordinates, moved by the instance transform only
                // in the roof-base case.
                if (isLinkInstanceRoofBase(_curObj.RvtEle))
                {
                    globelLoops = CurveUtils.TransformLoops(topFace.GetEdgesAsCurveLoops(), _curObj.Transform);
                }
                else
                {
                    globelLoops = topFace.GetEdgesAsCurveLoops();
                }
                gSlab.CurveLoops = globelLoops;
                return;

            }
            else
            {
                // Split branch: oblique slabs again express the loops in the top face's frame,
                // while flat slabs use the raw top loops.
                Transform ObliqueMatrix = null;
                if (gSlab.GeoType == SlabGeoType.eObliqueSlab)
                {
                    ObliqueMatrix = GFaceConverterHelper.GetCoordinates3DtTransform(topFace, Transform.Identity, Transform.Identity);
                    Transform ObliqueMatrixInverse = ObliqueMatrix.Inverse;
                    globelLoops = GFaceConverterHelper.GetObliqueSlabLoop(topFace.GetEdgesAsCurveLoops(), ObliqueMatrixInverse);
                }
                else
                {
                    globelLoops = topFace.GetEdgesAsCurveLoops();
                }
                // Layer thicknesses become vertical distances by dividing by the slope cosine.
                // Flat example with cos 1: total 0.8, exterior 0.1 and interior 0.1 give a core
                // thickness of 0.6 and a solid width of 0.6.
                double exteriorThickness = exteriorLayersThickness/cosAngle;
                double interiorThickness = interiorLayersThickness/cosAngle;
                linkThickness = linkThickness - exteriorLayersThickness - interiorLayersThickness;
                gSlab.Thickness = linkThickness;
                double solidWidth = linkThickness/cosAngle;
                // Everything is built downward from the top face: the core's top moves down by the
                // exterior thickness and its bottom up by the interior thickness. In the example,
                // a top at Z 0.8 and a bottom at 0 give a core from 0.1 to 0.7.
                XYZ transDirect = new XYZ(0, 0, -1);
                List<SurfaceInfo> decorateSurfaces = getDecorateSurfaceInfo(_curObj.RvtEle);
                Transform topTransMat = Transform.Identity;
                Transform botTransMat = Transform.Identity;
                if (exteriorThickness > 0.000001)
                {
                    topTransMat = Transform.CreateTranslation(transDirect * exteriorThickness);
                }
                if (interiorThickness > 0.000001)
                {
                    botTransMat = Transform.CreateTranslation(-transDirect * interiorThickness);
                }
                // Core elevations use the shifted top and bottom, then the core solid is extruded
                // solidWidth downward from the shifted top loops.
                AmendTransInfo(topFace, topTransMat, botTransMat, pointMaxTop, pointMinTop,
                                pointMinBottom, gSlab);
                //设置solidCreation信息
                IList<CurveLoop> solidLoops = getSolidLoops(topFace, topTransMat);
                SetSolidCreationInfo(solidLoops,transDirect,solidWidth,ref gSlab);
                //设置绘制信息
                gSlab.CurveLoops = globelLoops;
                // The exterior finish keeps the unshifted top and raises the bottom by interior
                // plus core width; in the example it spans 0.7 to 0.8. Its type comes from the
                // first decorate surface, or a floor finish named after the element type when
                // there are none.
                if (exteriorLayersThickness > 1e-06)
                {
                    SurfaceInfo surface = null;
                    if (decorateSurfaces.Count > 0)
                    {
                        surface = decorateSurfaces.First();
                    }
                    else
                    {
                        surface = new SurfaceInfo();
                        surface.Style = SurfaceType.eFloorFinish;
                        surface.Name = GElementTypeConvertor.Current().ToString(_curObj.ElementType);
                    }
                    Transform transmat = Transform.Identity;
                    Transform TransBack = Transform.CreateTranslation(-transDirect * (interiorThickness + solidWidth));

                    switch (surface.Style)
                    {
                        case SurfaceType.eFloorFinish:
                            // Each child shares the slab's Origin and Geometries, records the
                            // slab's UniqueId as Parent and uses the same global loops as the
                            // slab.
                            GFloorFinish floorFinish = new GFloorFinish(gSlab.Origin,gSlab.Geometries);
                            floorFinish.ElementType = GElementType.Normal_FloorFinish;
                            floorFinish.GeoType = gSlab.GeoType;
                            floorFinish.Thickness = exteriorLayersThickness;
                            floorFinish.DecorateName = surface.Name;
                            floorFinish.TopfaceNormal = gSlab.TopfaceNormal;
                            floorFinish.Parent = gSlab.UniqueId;
                            AmendTransInfo(topFace, transmat, TransBack, pointMaxTop, pointMinTop,
                                            pointMinBottom, floorFinish);

                            floorFinish.CurveLoops = globelLoops;
                            childObjs.Add(floorFinish);
                            break;
                        case SurfaceType.eCeiling:
                            GCeiling ceiling = new GCeiling(gSlab.Origin, gSlab.Geometries);
                            ceiling.ElementType = GElementType.Normal_Ceiling;
                            ceiling.GeoType = gSlab.GeoType;
                            ceiling.Thickness = exteriorLayersThickness;
                            ceiling.DecorateName = surface.Name;
                            ceiling.TopfaceNormal = gSlab.TopfaceNormal;
                            ceiling.Parent = gSlab.UniqueId;
                            AmendTransInfo(topFace, transmat, TransBack, pointMaxTop, pointMinTop,
                                            pointMinBottom, ceiling);
                            ceiling.CurveLoops = globelLoops;
                           
                            childObjs.Add(ceiling);
                            break;
                        case SurfaceType.Roof:
                            GRoof roof = new GRoof(gSlab.Origin, gSlab.Geometries);
                            roof.ElementType = GElementType.Normal_Roof;
                            roof.GeoType = gSlab.GeoType;
                            roof.Thickness = exteriorLayersThickness;
                            roof.DecorateName = surface.Name;
                            roof.TopfaceNormal = gSlab.TopfaceNormal;
                            roof.Parent = gSlab.UniqueId;
                            AmendTransInfo(topFace, transmat, TransBack, pointMaxTop, pointMinTop,
                                            pointMinBottom, roof);
                            roof.CurveLoops = globelLoops;
                            // Oblique roof children lower their matrix origin by thickness divided
                            // by the slope cosine, e.g. 0.1 / 0.866 ≈ 0.115.
                            if (roof.GeoType == SlabGeoType.eObliqueSlab)
                            {
                                roof.ObliqueMatrix.Origin = new XYZ(roof.ObliqueMatrix.Origin.X,
                                    roof.ObliqueMatrix.Origin.Y, roof.ObliqueMatrix.Origin.Z - roof.Thickness / cosAngle);
                            }
                            childObjs.Add(roof);
                            break;

                    }
                    
                }
                // The interior finish takes the last decorate surface; its top is lowered by
                // exterior plus core width and its bottom stays, so in the example it spans 0 to
                // 0.1.
                if (interiorLayersThickness > 1e-06)
                {
                    SurfaceInfo surface = null;
                    if (decorateSurfaces.Count > 0)
                    {
                        surface = decorateSurfaces.Last();
                    }
                    else
                    {
                        surface = new SurfaceInfo();
                        surface.Style = SurfaceType.eFloorFinish;
                        surface.Name = GElementTypeConvertor.Current().ToString(_curObj.ElementType);
                    }
                    Transform transmat = Transform.CreateTranslation(transDirect*(exteriorThickness+solidWidth));
                    Transform TransBack = Transform.Identity;
                    switch(surface.Style)
                    {
                        case SurfaceType.eFloorFinish:
                            GFloorFinish floorFinish = new GFloorFinish(gSlab.Origin, gSlab.Geometries);
                            floorFinish.ElementType = GElementType.Normal_FloorFinish;
                            floorFinish.GeoType = gSlab.GeoType;
                            floorFinish.Thickness = interiorLayersThickness;
                            floorFinish.DecorateName = surface.Name;
                            floorFinish.TopfaceNormal = gSlab.TopfaceNormal;
                            floorFinish.Parent = gSlab.UniqueId;
                            AmendTransInfo(topFace, transmat, TransBack, pointMaxTop, pointMinTop,
                                            pointMinBottom, floorFinish);

                            floorFinish.CurveLoops = globelLoops;
                            childObjs.Add(floorFinish);
                            break;
                        case SurfaceType.eCeiling:
                            GCeiling ceiling = new GCeiling(gSlab.Origin, gSlab.Geometries);
                            ceiling.ElementType = GElementType.Normal_Ceiling;
                            ceiling.GeoType = gSlab.GeoType;
                            ceiling.Thickness = interiorLayersThickness;
                            ceiling.DecorateName = surface.Name;
                            ceiling.TopfaceNormal = gSlab.TopfaceNormal;
                            ceiling.Parent = gSlab.UniqueId;
                            AmendTransInfo(topFace, transmat, TransBack, pointMaxTop, pointMinTop,
                                            pointMinBottom, ceiling);
                            ceiling.CurveLoops = globelLoops;

                            childObjs.Add(ceiling);
                            break;
                        case SurfaceType.Roof:
                            GRoof roof = new GRoof(gSlab.Origin, gSlab.Geometries);
                            roof.ElementType = GElementType.Normal_Roof;
                            roof.GeoType = gSlab.GeoType;
                            roof.Thickness = interiorLayersThickness;
                            roof.DecorateName = surface.Name;
                            roof.TopfaceNormal = gSlab.TopfaceNormal;
                            roof.Parent = gSlab.UniqueId;
                            AmendTransInfo(topFace, transmat, TransBack, pointMaxTop, pointMinTop,
                                            pointMinBottom, roof);
                            roof.CurveLoops = globelLoops;
                            if (roof.GeoType == SlabGeoType.eObliqueSlab)
                            {
                                roof.ObliqueMatrix.Origin = new XYZ(roof.ObliqueMatrix.Origin.X,
                                    roof.ObliqueMatrix.Origin.Y, roof.ObliqueMatrix.Origin.Z-roof.Thickness /cosAngle);
                            }
                            childObjs.Add(roof);
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// 返回Solid的Faces中与传入曲面匹配的Faces中的一个
        /// </summary>
        private Face GetOriginalFace(Face curFace, GSolid solid, Transform mat, bool isMatched = true)
        {
            // When nothing matches, curFace itself is returned, so the result may be a host face
            // rather than one of the solid's faces; otherwise the first match in the solid's face
            // order wins.
            Face originalFace = curFace;
            foreach (Face originalFaceIter in solid.Faces)
            {
                if (IsFaceIdentical(curFace, originalFaceIter, mat, isMatched))
                {
                    originalFace = originalFaceIter;
                    break;
                }
            }
            return originalFace;
        }
        /// <summary>
        /// Finds the bottom face paired with curTopFace and fills the slab from that pair. With one
        /// bottom face it is used directly; otherwise IsFacePair, then IsVaguePair, then a fallback
        /// on area and normal are tried in turn. A matched bottom face is removed from the profile
        /// so later top faces cannot reuse it; when no pair is found the slab is left unfilled.
        /// </summary>
        private void AmendSlabInfo(Face curTopFace,FaceProfileInfo profile,
            ref GSlab gSlab,ref List<GDrawObject> childObjs)
        {
            // bottomfaces is the profile's own list, not a copy, so RemoveAt below shrinks the
            // profile too.
            List<Face> bottomfaces = profile.BottomFaces;
            if (bottomfaces.Count == 1)
            {
                // A single bottom face is not removed, so several top faces of the profile can all
                // pair with it.
                AmendFlatSlabInfo(curTopFace as PlanarFace, bottomfaces.First() as PlanarFace, ref gSlab,ref childObjs);
            }
            else
            {
                bool isFindPair = false;
                for (int i = 0; i < bottomfaces.Count; i++)
                {
                    Face bottomface = bottomfaces[i];
                    if (GFaceConverterHelper.IsFacePair(curTopFace, bottomface))
                    {
                        isFindPair = true;
                        AmendFlatSlabInfo(curTopFace as PlanarFace, bottomface as PlanarFace, ref gSlab,ref childObjs);
                        profile.BottomFaces.RemoveAt(i);
                        break;

                    }
                }
                if (!isFindPair)
                {
                    for (int i = 0; i < bottomfaces.Count; i++)
                    {
                        Face bottomface = bottomfaces[i];
                        if (GFaceConverterHelper.IsVaguePair(curTopFace, bottomface))
                        {
                            isFindPair = true;
                            AmendFlatSlabInfo(curTopFace as PlanarFace, bottomface as PlanarFace, ref gSlab,ref childObjs);
                            profile.BottomFaces.RemoveAt(i);
                            break;

                        }
                    }
                    
                }
                if (!isFindPair)
                {
                    for (int i = 0; i < bottomfaces.Count; i++)
                    {
                        Face bottomface = bottomfaces[i];
                        // Fallback: a bottom area of 20 accepts a top area strictly between 19 and
                        // 21, and both planar normals must be parallel within π/60, which is 3°.
                        if (Math.Abs(curTopFace.Area - bottomface.Area) < bottomface.Area * 0.05)
                        {
                            PlanarFace curPlanartopFace = curTopFace as PlanarFace;
                            PlanarFace planarBottomFace = bottomface as PlanarFace;
                            if (null!=planarBottomFace && null != curPlanartopFace && GeometryUtil.IsParallel(MultiVersionFunctions.GetPlanceFaceNormal(curPlanartopFace), MultiVersionFunctions.GetPlanceFaceNormal(planarBottomFace), Math.PI/60))
                            {
                                isFindPair = true;
                                AmendFlatSlabInfo(curTopFace as PlanarFace, bottomface as PlanarFace, ref gSlab, ref childObjs);
                                profile.BottomFaces.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Flattens all loops into one list in loop then edge order; AmendArcLoop relies on the
        /// count being 4 for a ring-sector face.
        /// </summary>
        private List<Curve> GetCurves(IList<CurveLoop> faceLoops)
        {
            List<Curve> curves = new List<Curve>();
            foreach (CurveLoop loop in faceLoops)
            {
                foreach (Autodesk.Revit.DB.Curve curve in loop)
                {
                    curves.Add(curve);
                }
            }
            return curves;
        }
        /// <summary>
        /// Splits a four-edge face into its larger-radius arc, smaller arc and two lines; with
        /// equal radii the first arc becomes inner. Each line touching an outer arc end is rebuilt
        /// from that end to its far end: a line at the start becomes startLine, at the end endLine.
        /// E.g. outer arc (10,0)→(0,10) with lines (10,0)-(9,0) and (0,10)-(0,9) gives startLine
        /// (10,0)→(9,0) and endLine (0,10)→(0,9).
        /// </summary>
        private bool SortCurves(List<Curve> curves, ref Arc outerArc, ref Arc innerArc, ref Autodesk.Revit.DB.Line startLine, ref Autodesk.Revit.DB.Line endLine)
        {
            List<Curve> arcCurves = curves.Where(curve => curve is Arc).ToList();
            List<Curve> lineCurves = curves.Where(curve => curve is Autodesk.Revit.DB.Line).ToList();
            if (arcCurves.Count != 2 && lineCurves.Count != 2)
            {
                return false;
            }
            Arc preArc = arcCurves.First() as Arc;
            Arc postArc = arcCurves.Last() as Arc;
            double preRadius = preArc.Radius;
            double postRadius = postArc.Radius;
            if (preRadius > postRadius)
            {
                outerArc = preArc;
                innerArc = postArc;
            }
            else
            {
                innerArc = preArc;
                outerArc = postArc;
            }
            XYZ outerHeadPoint = outerArc.GetEndPoint(0);
            XYZ outerEndPoint = outerArc.GetEndPoint(1);
            XYZ Center = outerArc.Center;
            XYZ innerHeadPoint = null;
            XYZ innerEndPoint = null;
            XYZ corHeadPoint = null;
            XYZ corEndPoint = null;
            foreach (Curve corresCurve in lineCurves)
            {
                if (corresCurve.GetEndPoint(0).IsAlmostEqualTo(outerHeadPoint))
                {
                    innerHeadPoint = corresCurve.GetEndPoint(0);
                    corHeadPoint = corresCurve.GetEndPoint(1);
                }
                else if (corresCurve.GetEndPoint(1).IsAlmostEqualTo(outerHeadPoint))
                {
                    innerHeadPoint = corresCurve.GetEndPoint(1);
                    corHeadPoint = corresCurve.GetEndPoint(0);
                }
                else if (corresCurve.GetEndPoint(0).IsAlmostEqualTo(outerEndPoint))
                {
                    innerEndPoint = corresCurve.GetEndPoint(0);
                    corEndPoint = corresCurve.GetEndPoint(1);
                }
                else if (corresCurve.GetEndPoint(1).IsAlmostEqualTo(outerEndPoint))
                {
                    innerEndPoint = corresCurve.GetEndPoint(1);
                    corEndPoint = corresCurve.GetEndPoint(0);
                }
            }

            startLine = Autodesk.Revit.DB.Line.CreateBound(innerHeadPoint, corHeadPoint);
            endLine = Autodesk.Revit.DB.Line.CreateBound(innerEndPoint, corEndPoint);
            return true;
        }
        /// <summary>
        /// Takes the first intersection record of mainCurve with each line; the method returns
        /// false as soon as either Intersect result is anything other than Overlap.
        /// </summary>
        private bool GetIntersectPoints(Curve mainCurve, Curve firstCurve, Curve secondCurve, ref XYZ firstIntersectPt, ref XYZ secondIntersectPt)
        {
            IntersectionResultArray intersections = null;
            SetComparisonResult comparResult = mainCurve.Intersect(firstCurve, out intersections);
            if (SetComparisonResult.Overlap == comparResult)
            {
                firstIntersectPt = intersections[0].XYZPoint;
            }
            else
            {
                return false;
            }
            comparResult = mainCurve.Intersect(secondCurve, out intersections);
            if (SetComparisonResult.Overlap == comparResult)
            {
                secondIntersectPt = intersections[0].XYZPoint;
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Trims a layer off a ring sector: a full circle concentric with arc is built with the
        /// radius reduced by offset for the outer arc, or increased for the inner arc, and cut
        /// where it crosses startLine and endLine. E.g. outer radius 10 with a 0.1 exterior layer
        /// gives a new arc of radius 9.9. Null is returned when either line does not reach the
        /// circle.
        /// </summary>
        private Arc AmendArc(Arc arc, Autodesk.Revit.DB.Line startLine, Autodesk.Revit.DB.Line endLine, double offset, bool isInner)
        {
            XYZ Center = arc.Center;
            double Radius = arc.Radius;
            double startAngle = 0;
            // 360 / (180/π) equals 2π, so the helper circle spans a full turn in arc's own X and Y
            // directions.
            double endAngle = 360 / (180 / Math.PI);
            XYZ yDir = arc.YDirection;
            XYZ xDir = arc.XDirection;

            Arc splitArc = null;
            if (isInner == true)
            {
                splitArc = Arc.Create(Center, Radius + offset, startAngle, endAngle, xDir, yDir);
            }
            else
            {
                splitArc = Arc.Create(Center, Radius - offset, startAngle, endAngle, xDir, yDir);
            }

            double startParameter = arc.GetEndParameter(0);
            double endParameter = arc.GetEndParameter(1);
            // Both circles share center and X/Y directions, so the original arc's mid parameter
            // gives the point at its middle angle, which sits between the cut points and fixes the
            // side the three-point arc bulges to.
            double middleParameter = (startParameter + endParameter) / 2;
            XYZ middlePoint = splitArc.Evaluate(middleParameter, false);

            XYZ intersection1 = null;
            XYZ intersection2 = null;
            if (!GetIntersectPoints(splitArc, startLine, endLine, ref intersection1, ref intersection2))
            {
                return null;
            }
            Arc newArc = Arc.Create(intersection1, intersection2, middlePoint);
            // The helper circle serves only for cutting and is disposed once the new arc exists.
            splitArc.Dispose();
            return newArc;
        }
        /// <summary>
        /// Widens maxElev and minElev by the tessellated Z range of both arcs; the caller's
        /// starting values take part, so bounds that start at 0 keep 0 inside the range.
        /// </summary>
        private void GetArcLoopMaxMinPt(Arc outerArc, Arc innerArc, ref double maxElev, ref double minElev)
        {
            double preMin = outerArc.Tessellate().Min(v => { return v.Z; });
            double postMax = outerArc.Tessellate().Max(v => { return v.Z; });
            if (preMin < minElev)
            {
                minElev = preMin;
            }
            if (postMax > maxElev)
            {
                maxElev = postMax;
            }
            preMin = innerArc.Tessellate().Min(v => { return v.Z; });
            postMax = innerArc.Tessellate().Max(v => { return v.Z; });
            if (preMin < minElev)
            {
                minElev = preMin;
            }
            if (postMax > maxElev)
            {
                maxElev = postMax;
            }
        }

        /// <summary>
        /// 根据同心圆弧的两个基本曲面的线束，求出Solid 的拉伸厚度和基于上表面的拉伸线束
        /// </summary>
        private List<CurveLoop> AmendArcLoop(PlanarFace face, ref GSlab gSlab,
                                            ref Arc topArc,ref Arc bottomArc,
                                            ref double topLayerThickness,ref double bottomLayerThickness)
        {
            // face is a planar side face of an arc slab, expected to have exactly four edges, two
            // concentric arcs and two radial lines; anything else returns null before topArc is
            // set, which the caller treats as giving up.
            IList<CurveLoop> sideFaceLoops = face.GetEdgesAsCurveLoops();
            List<Curve> curves = GetCurves(sideFaceLoops);
            if (curves.Count != 4)
            {
                return null;
            }
            Arc startArc = null;
            Arc endArc = null;
            Autodesk.Revit.DB.Line startLine = null;
            Autodesk.Revit.DB.Line endLine = null;
            if (!SortCurves(curves, ref startArc, ref endArc, ref startLine, ref endLine))
            {
                return null;
            }
            // topArc and bottomArc hand the side face's outer and inner arcs back to the caller.
            topArc = startArc;
            bottomArc = endArc;
            IsNeedSplit = !isDecorateElement(_curObj.ElementType);
            GArcSlabExtraInfo extraInfo = new GArcSlabExtraInfo();
            topLayerThickness = FaceUtils.GetExteriorLayersThickness(_curObj.RvtEle);
            bottomLayerThickness = FaceUtils.GetInteriorLayersThickness(_curObj.RvtEle);
            // Unsplit case: the extra info keeps the full ring, thickness comes from the floor or
            // roof parameter or else the radius difference (radii 10 and 9.2 give 0.8), and null
            // is returned with topArc set, which the caller reads as no layer loops.
            if (topLayerThickness + bottomLayerThickness < 0.000001 || !IsNeedSplit)
            {
                extraInfo.TopArc = startArc;
                extraInfo.BottomArc = endArc;
                double thickness = 0;
                Parameter param = _curObj.RvtEle.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM) ?? _curObj.RvtEle.get_Parameter(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM);
                if (null != param)
                {
                    thickness = param.AsDouble();
                }
                else
                {
                    thickness = Math.Abs(startArc.Radius - endArc.Radius);
                }
                extraInfo.Thickness = thickness;
                gSlab.Thickness = thickness;
                gSlab.ExtraInfo = extraInfo;
                return null;
            }
            // Split case: the outer arc loses the exterior layer and the inner arc the interior
            // one; a failed cut returns null with topArc set, so the caller falls back to the
            // untrimmed ring. E.g. radii 10 and 9 with 0.1 layers become 9.9 and 9.1, giving
            // thickness 0.8.
            Arc newStartArc = startArc;
            if (topLayerThickness > 0.000001)
            {
                newStartArc = AmendArc(startArc, startLine, endLine, topLayerThickness, false);
                if (null == newStartArc)
                {
                    return null;
                }
            }
            Arc newEndArc = endArc;
            if (bottomLayerThickness > 0.000001)
            {
                newEndArc = AmendArc(endArc, startLine, endLine, bottomLayerThickness, true);
                if (null == newEndArc)
                {
                    return null;
                }
            }
            #region 设置Solid Curveloop

            extraInfo.TopArc = newStartArc;
            extraInfo.BottomArc = newEndArc;
            extraInfo.Thickness = newStartArc.Radius - newEndArc.Radius;
            gSlab.Thickness = extraInfo.Thickness;
            gSlab.ExtraInfo = extraInfo;

            #endregion

            // Closed core loop: outer arc forward, end line from outer to inner end, inner arc
            // reversed, start line reversed, so consecutive curves meet end to start for
            // CurveLoop.Create. The caller reads element 0 as the new top arc and element 2 as the
            // reversed new bottom arc.
            Autodesk.Revit.DB.Line startNewLine = Autodesk.Revit.DB.Line.CreateBound(newStartArc.GetEndPoint(0), newEndArc.GetEndPoint(0));
            Autodesk.Revit.DB.Line endNewLine = Autodesk.Revit.DB.Line.CreateBound(newStartArc.GetEndPoint(1), newEndArc.GetEndPoint(1));
            List<CurveLoop> reversedLoops = new List<CurveLoop>();
            List<Curve> globelCurves = new List<Curve>();
            globelCurves.Add(newStartArc);
            globelCurves.Add(endNewLine);
            globelCurves.Add(newEndArc.CreateReversed());
            globelCurves.Add(startNewLine.CreateReversed());
            CurveLoop globelLoop = CurveLoop.Create(globelCurves);
            reversedLoops.Add(globelLoop);
            return reversedLoops;
        }

        /// <summary>
        /// Collects non-cylindrical faces having at least one edge of exact type Arc; returns null,
        /// not an empty list, when there are none. The caller uses the first and last entries as
        /// the two sides, so the solid's face order decides left and right.
        /// </summary>
        private List<Face> GetArcSlabSideFaces(List<Face> faces)
        {
            List<Face> sideFaces = null;
            foreach (Face face in faces)
            {
                if (face is CylindricalFace)
                {
                    continue;
                }
                List<Curve> curves = GetCurves(face.GetEdgesAsCurveLoops());
                if (curves.Any(x => x.GetType() == typeof(Arc)))
                {
                    if (null == sideFaces)
                    {
                        sideFaces = new List<Face>();
                    }
                    sideFaces.Add(face);
                }
            }
            return sideFaces;
        }

        /// <summary>
        /// Builds a rectangle from the chord of outArc and that chord moved by transVec, turned
        /// counterclockwise about +Z, plus an axis line from the arc center to the moved center.
        /// E.g. chord (10,0,0)-(0,10,0) with transVec (0,0,5) gives corners at Z 0 and Z 5. If the
        /// arc ends differ in height, the rectangle and an axis between the chord midpoints are
        /// expressed in a frame from three corners, returned in obliqueMat; otherwise obliqueMat
        /// keeps the caller's value.
        /// </summary>
        private IList<CurveLoop> getArcSlabLoops(Arc outArc, XYZ transVec, ref Transform obliqueMat, ref Autodesk.Revit.DB.Line axisLine)
        {
            XYZ outArcHeadPoint = outArc.GetEndPoint(0);
            XYZ outArcEndPoint = outArc.GetEndPoint(1);

            Transform upTransMat = Transform.CreateTranslation(transVec);
            XYZ upHeadPoint = upTransMat.OfPoint(outArcHeadPoint);
            XYZ upEndPoint = upTransMat.OfPoint(outArcEndPoint);
            CurveLoop edgeLoop = new CurveLoop();
            edgeLoop.Append(Autodesk.Revit.DB.Line.CreateBound(outArcHeadPoint, outArcEndPoint));
            edgeLoop.Append(Autodesk.Revit.DB.Line.CreateBound(outArcEndPoint, upEndPoint));
            edgeLoop.Append(Autodesk.Revit.DB.Line.CreateBound(upEndPoint, upHeadPoint));
            edgeLoop.Append(Autodesk.Revit.DB.Line.CreateBound(upHeadPoint, outArcHeadPoint));
            if (!edgeLoop.IsCounterclockwise(new XYZ(0, 0, 1)))
            {
                edgeLoop.Flip();
            }
            IList<CurveLoop> edgeLoops = new List<CurveLoop>();

            edgeLoops.Add(edgeLoop);
            axisLine = Autodesk.Revit.DB.Line.CreateBound(outArc.Center, upTransMat.OfPoint(outArc.Center));
            if (MathUtil.CompareValue(outArc.GetEndPoint(0).Z, outArc.GetEndPoint(1).Z) != 0)
            {
                Transform mat = FaceUtils.CreateArcTransformByXyzs(outArcHeadPoint, outArcEndPoint, upEndPoint);
                obliqueMat = mat;
                Transform inverseObliqueTemp = mat.Inverse;
                CurveLoop globelLoop = new CurveLoop();
                foreach (Curve curve in edgeLoop)
                {
                    Curve newCurve = curve;
                    newCurve = newCurve.CreateTransformed(inverseObliqueTemp);
                    if (null != newCurve)
                    {
                        globelLoop.Append(newCurve);
                    }
                    XYZ newcurveStartPoint = newCurve.GetEndPoint(0);
                    XYZ newcurveEndPoint = newCurve.GetEndPoint(1);
                }
                XYZ globelaxisStartPoint = GeometryUtil.MidPoint(outArcHeadPoint, outArcEndPoint);
                globelaxisStartPoint = inverseObliqueTemp.OfPoint(globelaxisStartPoint);
                XYZ globelaxisEndPoint = GeometryUtil.MidPoint(upHeadPoint, upEndPoint);
                globelaxisEndPoint = inverseObliqueTemp.OfPoint(globelaxisEndPoint);
                axisLine = Autodesk.Revit.DB.Line.CreateBound(globelaxisStartPoint, globelaxisEndPoint);
                edgeLoops.Clear();
                edgeLoops.Add(globelLoop);

            }
            return edgeLoops;
        }

        /// <summary>
        /// Fills the arc extra info from topArc, attaches it to gDecorate and sets bottom-min and
        /// top-max elevations from both arcs through GetTopBottom, with both bounds starting at 0.
        /// </summary>
        private void setDecorateInfo(GSlab gDecorate, Arc topArc, Arc bottomArc, GArcSlabExtraInfo decorateExtraInfo)
        {
            GFaceConverterHelper.GetArcSlabInfo(topArc, ref decorateExtraInfo);
            gDecorate.ExtraInfo = decorateExtraInfo;

            List<Arc> arcs = new List<Arc>();
            arcs.Add(topArc);
            arcs.Add(bottomArc);
            double maxElev = 0;
            double minElev = 0;
            GFaceConverterHelper.GetTopBottom(arcs, ref maxElev, ref minElev);
            gDecorate.BottomFaceMinElev = minElev;
            gDecorate.TopFaceMaxElev = maxElev;
        }
        /// <summary>
        /// Fills an arc slab for the roof-base case straight from top and bottom faces: the top arc
        /// is the first arc of the top face's outer loop, the bottom arc is the bottom-face arc
        /// whose center lies nearest it, and both are moved by mat. The sweep vector is the offset
        /// from the top arc's center to the last arc of the same top loop.
        /// </summary>
        private void getRoofBaseArcSlab(Face topFace, Face bottomface, Transform mat, ref GSlab gSlab)
        {
            List<CurveLoop> curveLoops = topFace.GetEdgesAsCurveLoops().ToList();
            GArcSlabExtraInfo decorateExtraInfo = new GArcSlabExtraInfo();
            Arc topArc = curveLoops.First().FirstOrDefault(e => e is Arc) as Arc;
            double minDis = double.MaxValue;
            Arc bottomArc = null;
            foreach (var item in bottomface.GetEdgesAsCurveLoops().First())
            {
                if (item is Arc)
                {
                    // Distances are measured before any transform, while both arcs are still in
                    // face coordinates.
                    double dis =( item as Arc).Center.DistanceTo(topArc.Center);
                    if(dis<minDis)
                    {
                        minDis = dis ;
                        bottomArc = item as Arc;
                    }
                }
            }
            topArc = topArc.CreateTransformed(mat) as Arc;
            bottomArc = bottomArc.CreateTransformed(mat) as Arc;
            decorateExtraInfo.TopArc = topArc;
            decorateExtraInfo.BottomArc = bottomArc;
            double thickness = 0;
            Parameter param = _curObj.RvtEle.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM) ?? _curObj.RvtEle.get_Parameter(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM);
            if (null != param)
            {
                thickness = param.AsDouble();
            }
            else
            {
                thickness = Math.Abs(bottomArc.Radius - topArc.Radius);
            }
            decorateExtraInfo.Thickness = thickness;
            gSlab.Thickness = decorateExtraInfo.Thickness;
            gSlab.ExtraInfo = decorateExtraInfo;

            Arc bottomArcOrigin = curveLoops.First().LastOrDefault(e => e is Arc) as Arc;
            bottomArcOrigin = bottomArcOrigin.CreateTransformed(mat) as Arc;
            double dis2 = bottomArcOrigin.Center.DistanceTo(topArc.Center);
            XYZ vec =(bottomArcOrigin.Center- topArc.Center).Normalize();
            // Normalizing and rescaling by the distance reproduces the center difference itself.
            XYZ transVec = new XYZ(vec.X*dis2,vec.Y*dis2,vec.Z*dis2);
            Transform mat2 = null;
            Autodesk.Revit.DB.Line axisLine = null;
            gSlab.CurveLoops = getArcSlabLoops(topArc,transVec,ref mat2,ref axisLine);
            gSlab.ObliqueMatrix = mat2;

            // setDecorateInfo fills decorateExtraInfo, which is already attached to the slab, and
            // the base line is then set on that same object.
            setDecorateInfo(gSlab, topArc, bottomArc, decorateExtraInfo);
            decorateExtraInfo.BaseLine = axisLine;
        }
        /// <summary>
        /// Fills an arc slab from its two planar side faces. AmendArcLoop gives the core
        /// ring-sector loop, extruded from the left side face toward the right one by the distance
        /// between their origins, and the slab's loops come from the trimmed top arc swept by that
        /// vector. With layers, up to two finish children are added for the rings between original
        /// and trimmed arcs.
        /// </summary>
        private void AmendArcSlabInfo(Face topFace,PlanarFace leftSideFace,PlanarFace rightSideFace,ref GSlab gSlab, ref IList<GDrawObject> childObjs)
        {
            Arc topArc = null;
            Arc bottomArc = null;
            double topLayerThickness = 0;
            double bottomLayerThickness = 0;
            List<CurveLoop> sideFaceLoops = AmendArcLoop(leftSideFace, ref gSlab, ref topArc, ref bottomArc, ref topLayerThickness, ref bottomLayerThickness);
            // Width and direction come from the side face origins, e.g. origins at X 0 and X 6
            // give a 6-unit extrusion along +X.
            double solidWidth = rightSideFace.Origin.DistanceTo(leftSideFace.Origin);
            XYZ solidExtendDir = rightSideFace.Origin - leftSideFace.Origin;
            solidExtendDir = solidExtendDir.Normalize();
            XYZ extnedTransVec = new XYZ(solidExtendDir.X * solidWidth, solidExtendDir.Y * solidWidth, solidExtendDir.Z * solidWidth);

            List<CurveLoop> curveLoops = topFace.GetEdgesAsCurveLoops().ToList();
            GArcSlabExtraInfo decorateExtraInfo = gSlab.ExtraInfo as GArcSlabExtraInfo;
            // No core loop: return when AmendArcLoop could not read the arcs; otherwise emit only
            // the untrimmed slab, with no children.
            if (null == sideFaceLoops)
            {
                if (null == topArc)
                {
                    return;
                }
                if (null == decorateExtraInfo)
                {
                    decorateExtraInfo = new GArcSlabExtraInfo();
                }
                Transform mat = null;
                Autodesk.Revit.DB.Line axisLine = null;
                gSlab.CurveLoops = getArcSlabLoops(topArc, extnedTransVec, ref mat, ref axisLine);
                gSlab.ObliqueMatrix = mat;

                setDecorateInfo(gSlab, topArc, bottomArc, decorateExtraInfo);
                decorateExtraInfo.BaseLine = axisLine;
                return;
            }
            // A failed extrusion leaves the slab's previous geometry in place; loops and children
            // are still produced.
            GSolid createSolid = null;
            try
            {
                createSolid = GeometryCreationUtilities.CreateExtrusionGeometry(sideFaceLoops, solidExtendDir, solidWidth);
                if (_curObj.DocId != -1)
                {
                    createSolid = MultiVersionFunctions.CreateTransfomSolid(createSolid, _curObj.Transform);
                }
                gSlab.Geometries.Clear();
                gSlab.Geometries.Add(createSolid);
            }
            catch (Exception)
            {

            }
            // Index 0 of the core loop is the trimmed outer arc and index 2 the trimmed inner arc,
            // reversed.
            Arc newTopArc = sideFaceLoops.First().First() as Arc;
            Arc newBottomArc = sideFaceLoops.First().ElementAt(2) as Arc;
            Transform objMat = null;
            Autodesk.Revit.DB.Line axisLineBottom = null;
            gSlab.CurveLoops = getArcSlabLoops(newTopArc, extnedTransVec, ref objMat, ref axisLineBottom);
            gSlab.ObliqueMatrix = objMat;
            setDecorateInfo(gSlab, newTopArc, newBottomArc, decorateExtraInfo);
            decorateExtraInfo.BaseLine = axisLineBottom;
            List<SurfaceInfo> surfaces = getDecorateSurfaceInfo(_curObj.RvtEle);
            GArcSlabExtraInfo childExtraInfo = new GArcSlabExtraInfo();
            // The top finish spans the original outer arc and the trimmed one, swept like the
            // slab; its style comes from the first decorate surface or defaults to a floor finish.
            if (topLayerThickness > 0.000001)
            {
                SurfaceInfo surface = null;
                if (surfaces.Count > 0)
                {
                    surface = surfaces.First();
                }
                else
                {
                    surface = new SurfaceInfo();
                    surface.Style = SurfaceType.eFloorFinish;
                    surface.Name = GElementTypeConvertor.Current().ToString(_curObj.ElementType);
                }
                Transform topChildObjMat = null;
                Autodesk.Revit.DB.Line axisLineLeft = null;
                IList<CurveLoop> topnewGlobelLoops = getArcSlabLoops(topArc, extnedTransVec, ref topChildObjMat, ref axisLineLeft);
                childExtraInfo.BaseLine = axisLineLeft;
                switch (surface.Style)
                {
                    case SurfaceType.eFloorFinish:
                        GFloorFinish floorFinish = new GFloorFinish(gSlab.Origin, gSlab.Geometries);
                        floorFinish.ElementType = GElementType.Normal_FloorFinish;
                        floorFinish.GeoType = gSlab.GeoType;
                        floorFinish.CurveLoops = topnewGlobelLoops;
                        floorFinish.Thickness = topLayerThickness;
                        floorFinish.DecorateName = surface.Name;
                        floorFinish.Parent = gSlab.UniqueId;
                        floorFinish.ObliqueMatrix = topChildObjMat;
                        setDecorateInfo(floorFinish, topArc, newTopArc, childExtraInfo);
                        childObjs.Add(floorFinish);
                        break;
                    case SurfaceType.eCeiling:
                        GCeiling ceiling = new GCeiling(gSlab.Origin, gSlab.Geometries);
                        ceiling.ElementType = GElementType.Normal_Ceiling;
                        ceiling.GeoType = gSlab.GeoType;
                        ceiling.CurveLoops = topnewGlobelLoops;
                        ceiling.Thickness = topLayerThickness;
                        ceiling.DecorateName = surface.Name;
                        ceiling.Parent = gSlab.UniqueId;
                        ceiling.ObliqueMatrix = topChildObjMat;
                        setDecorateInfo(ceiling, topArc, newTopArc, childExtraInfo);
                        childObjs.Add(ceiling);
                        break;
                    case SurfaceType.Roof:
                        GRoof roof = new GRoof(gSlab.Origin, gSlab.Geometries);
                        roof.ElementType = GElementType.Normal_Roof;
                        roof.GeoType = gSlab.GeoType;
                        roof.CurveLoops = topnewGlobelLoops;
                        roof.Thickness = topLayerThickness;
                        roof.DecorateName = surface.Name;
                        roof.Parent = gSlab.UniqueId;
                        roof.ObliqueMatrix = topChildObjMat;
                        setDecorateInfo(roof, topArc, newTopArc, childExtraInfo);
                        childObjs.Add(roof);
                        break;

                }

            }
            // The bottom finish lies between the trimmed bottom arc and the original bottom arc
            // and takes its type from the last decorate surface. It gets its own childExtraInfo,
            // apart from the top finish's one.
            if (bottomLayerThickness > 0.000001)
            {
                SurfaceInfo surface = null;
                if (surfaces.Count > 0)
                {
                    surface = surfaces.Last();
                }
                else
                {
                    surface = new SurfaceInfo();
                    surface.Style = SurfaceType.eFloorFinish;
                    surface.Name = GElementTypeConvertor.Current().ToString(_curObj.ElementType);
                }

                Transform bottomChildObjMat = null;
                Autodesk.Revit.DB.Line axisLineRight = null;
                IList<CurveLoop> bottomnewGlobelLoops = getArcSlabLoops(newBottomArc, extnedTransVec, ref bottomChildObjMat, ref axisLineRight);
                childExtraInfo = new GArcSlabExtraInfo();
                childExtraInfo.BaseLine = axisLineRight;

                switch (surface.Style)
                {
                    case SurfaceType.eFloorFinish:
                        GFloorFinish floorFinish = new GFloorFinish(gSlab.Origin, gSlab.Geometries);
                        floorFinish.ElementType = GElementType.Normal_FloorFinish;
                        floorFinish.GeoType = gSlab.GeoType;
                        floorFinish.CurveLoops = bottomnewGlobelLoops;
                        floorFinish.Thickness = bottomLayerThickness;
                        floorFinish.DecorateName = surface.Name;
                        floorFinish.Parent = gSlab.UniqueId;
                        floorFinish.ObliqueMatrix = bottomChildObjMat;
                        setDecorateInfo(floorFinish, newBottomArc, bottomArc, childExtraInfo);
                        childObjs.Add(floorFinish);
                        break;
                    case SurfaceType.eCeiling:
                        GCeiling ceiling = new GCeiling(gSlab.Origin, gSlab.Geometries);
                        ceiling.ElementType = GElementType.Normal_Ceiling;
                        ceiling.GeoType = gSlab.GeoType;
                        ceiling.CurveLoops = bottomnewGlobelLoops;
                        ceiling.Thickness = bottomLayerThickness;
                        ceiling.DecorateName = surface.Name;
                        ceiling.Parent = gSlab.UniqueId;
                        ceiling.ObliqueMatrix = bottomChildObjMat;
                        setDecorateInfo(ceiling, newBottomArc, bottomArc, childExtraInfo);
                        childObjs.Add(ceiling);
                        break;
                    case SurfaceType.Roof:
                        GRoof roof = new GRoof(gSlab.Origin, gSlab.Geometries);
                        roof.ElementType = GElementType.Normal_Roof;
                        roof.GeoType = gSlab.GeoType;
                        roof.CurveLoops = bottomnewGlobelLoops;
                        roof.Thickness = bottomLayerThickness;
                        roof.DecorateName = surface.Name;
                        roof.Parent = gSlab.UniqueId;
                        roof.ObliqueMatrix = bottomChildObjMat;
                        setDecorateInfo(roof, newBottomArc, bottomArc, childExtraInfo);
                        childObjs.Add(roof);
                        break;

                }
            }

           
        }
        /// <summary>
        /// Fills a cone slab: elevations from all profile faces, one top loop from arcs found on
        /// the top faces, thickness from the floor or roof parameter or else the spread of cone
        /// origins, and a height equal to the element's bounding box height.
        /// </summary>
        private void SetConeSlabInfo(FaceProfileInfo curProfileInfo,ref GSlab gSlab, ref IList<GDrawObject> childObjs)
        {
            BoundingBoxXYZ bounding = _curObj.RvtEle.get_BoundingBox(null);
            double height = bounding.Max.Z - bounding.Min.Z;
            List<ConicalFace> coneFaces = curProfileInfo.Faces.Where(face => face is ConicalFace).Cast<ConicalFace>().ToList();
            // The height turns negative when the lowest cone origin lies at the box bottom within
            // 1e-6; e.g. a box from Z 0 to 3 with a cone origin at Z 0 gives -3.
            if (MathUtil.IsAlmostEqual(coneFaces.Select(face => face.Origin.Z).Min(), bounding.Min.Z, 0.000001))
            {
                height = -height;
            }
            double maxElev = 0;
            double minElev = 0;
            GFaceConverterHelper.GetTopBottom(curProfileInfo.Faces, ref maxElev, ref minElev);
            gSlab.BottomFaceMinElev = minElev;
            gSlab.TopFaceMaxElev = maxElev;
            List<CurveLoop> globelLoops = new List<CurveLoop>();
            CurveLoop globelTopLoop = new CurveLoop();
            Arc topArc = null;
            foreach (Face topFace in curProfileInfo.TopFaces)
            {
                // Loops come from the helper with no extra transform; only the first arc of each
                // loop is used, and the first arc found anywhere becomes topArc.
                foreach (CurveLoop loop in FaceUtils.GetLoopsbyFace(topFace, _curObj.RvtEle, Transform.Identity, true))
                {
                    // FirstOrDefault gives null when a loop has no arc, and such a loop is skipped.
                    Arc arc = loop.FirstOrDefault(curve => curve.GetType() == typeof(Arc)) as Arc;
                    if (null != arc)
                    {
                        if (null == topArc)
                        {
                            topArc = arc;
                        }
                        // If appending fails, the loop is replaced by a full circle with topArc's
                        // center and radius from 0 to 2π and the loop over this face's loops
                        // stops; later top faces still append to the new loop.
                        try
                        {
                            globelTopLoop.Append(arc);
                        }
						catch (Exception)
						{
							if (topArc != null)
							{
								double minAngle = 0;
								double maxAngle = 2 * Math.PI;
								var XDir = topArc.XDirection;
								var YDir = topArc.YDirection;
								var newTopArc = Arc.Create(topArc.Center
								  , topArc.Radius
								  , minAngle
								  , maxAngle
								  , XDir
								  , YDir);
								globelTopLoop = new CurveLoop();
								globelTopLoop.Append(newTopArc);
								break;
							}
						}
                    }
                }
            }
            globelLoops.Add(globelTopLoop);
            gSlab.CurveLoops = globelLoops;
            double thickness = 0;
            Parameter param = _curObj.RvtEle.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM) ?? _curObj.RvtEle.get_Parameter(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM);
            if (null != param)
            {
                thickness = param.AsDouble();
            }
            else
            {
                // Fallback thickness is the Z spread of cone origins, e.g. origins at 2.0 and 2.5
                // give 0.5; a single cone face gives 0.
                var facesMinElev = coneFaces.Select(face => face.Origin.Z).Min();
                var facesMaxElev = coneFaces.Select(face => face.Origin.Z).Max();
                thickness = facesMaxElev - facesMinElev;
            }
            GConeSlabExtraInfo extraInfo = new GConeSlabExtraInfo();
            extraInfo.Thickness = thickness;
            extraInfo.Height = height;
            extraInfo.TopArc = topArc;
            gSlab.ExtraInfo = extraInfo;
            gSlab.Thickness = thickness;
        }

        /// <summary>
        /// Builds a flat object for a roof base whose bounding box has zero height, used when no
        /// profiles could be built. Box corners are moved by the cached transform and the outline
        /// is the axis rectangle through them at the max Z; the object type follows the cached
        /// element type. A box with any height returns null.
        /// </summary>
        private GDrawObject getRoofBase(Autodesk.Revit.DB.Element element)
        {
            BoundingBoxXYZ bounding = element.get_BoundingBox(null);
            if (MathUtil.CompareValue(bounding.Max.Z, bounding.Min.Z) == 0)
            {
                XYZ maxPoint = _curObj.Transform.OfPoint(bounding.Max);
                XYZ minPoint = _curObj.Transform.OfPoint(bounding.Min);
                double thickness = 0;
                Parameter param = _curObj.RvtEle.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM) ?? _curObj.RvtEle.get_Parameter(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM);
                if (null != param)
                {
                    thickness = param.AsDouble();
                }
                switch (_curObj.ElementType)
                {
                    case GElementType.Ceiling:
                        GCeiling ele = new GCeiling(_curObj, _curObj.GetGeometryObjects());
                        ele.ElementType = GElementType.Normal_Ceiling;
                        ele.GeoType = SlabGeoType.eFlatSlab;
                        ele.Thickness = thickness;
                        ele.DecorateName = element.Name;
                        ele.TopfaceNormal = XYZ.BasisZ;
                        ele.TopFaceMaxElev = maxPoint.Z;
                        ele.TopFaceMinElev = maxPoint.Z;
                        // Top min and max are both the top Z and the bottom is that Z minus the
                        // thickness; with no thickness parameter the thickness stays 0 and top and
                        // bottom coincide.
                        ele.BottomFaceMinElev = maxPoint.Z - thickness;
                        IList<CurveLoop> edgeLoops = new List<CurveLoop>();
                        // Corners go max, (max X, min Y), min, (min X, max Y): with min (0,0) and
                        // max (4,3) that is (4,3), (4,0), (0,0), (0,3), which runs clockwise about
                        // +Z and is flipped to counterclockwise.
                        XYZ loopFirstElbowP = new XYZ(maxPoint.X, minPoint.Y, maxPoint.Z);
                        XYZ loopSecondElbowP = new XYZ(minPoint.X, maxPoint.Y, maxPoint.Z);
                        Autodesk.Revit.DB.Line loopFirstLine = Autodesk.Revit.DB.Line.CreateBound(maxPoint, loopFirstElbowP);
                        Autodesk.Revit.DB.Line loopSecondLine = Autodesk.Revit.DB.Line.CreateBound(loopFirstElbowP, minPoint);
                        Autodesk.Revit.DB.Line loopThirdLine = Autodesk.Revit.DB.Line.CreateBound(minPoint, loopSecondElbowP);
                        Autodesk.Revit.DB.Line loopFourthLine = Autodesk.Revit.DB.Line.CreateBound(loopSecondElbowP, maxPoint);
                        CurveLoop edgeLoop = new CurveLoop();
                        edgeLoop.Append(loopFirstLine);
                        edgeLoop.Append(loopSecondLine);
                        edgeLoop.Append(loopThirdLine);
                        edgeLoop.Append(loopFourthLine);
                        if (!edgeLoop.IsCounterclockwise(XYZ.BasisZ))
                        {
                            edgeLoop.Flip();
                        }
                        edgeLoops.Add(edgeLoop);
                        ele.CurveLoops = edgeLoops;
                        return ele;
                    case GElementType.Roof:
                        GRoof roof = new GRoof(_curObj, _curObj.GetGeometryObjects());
                        roof.ElementType = GElementType.Normal_Roof;
                        roof.GeoType = SlabGeoType.eFlatSlab;
                        roof.Thickness = thickness;
                        roof.DecorateName = element.Name;
                        roof.TopfaceNormal = XYZ.BasisZ;
                        roof.TopFaceMaxElev = maxPoint.Z;
                        roof.TopFaceMinElev = maxPoint.Z;
                        roof.BottomFaceMinElev = maxPoint.Z - thickness;
                        IList<CurveLoop> edgeLoops2 = new List<CurveLoop>();
                        XYZ loopFirstElbowP2 = new XYZ(maxPoint.X, minPoint.Y, maxPoint.Z);
                        XYZ loopSecondElbowP2 = new XYZ(minPoint.X, maxPoint.Y, maxPoint.Z);
                        Autodesk.Revit.DB.Line loopFirstLine2 = Autodesk.Revit.DB.Line.CreateBound(maxPoint, loopFirstElbowP2);
                        Autodesk.Revit.DB.Line loopSecondLine2 = Autodesk.Revit.DB.Line.CreateBound(loopFirstElbowP2, minPoint);
                        Autodesk.Revit.DB.Line loopThirdLine2 = Autodesk.Revit.DB.Line.CreateBound(minPoint, loopSecondElbowP2);
                        Autodesk.Revit.DB.Line loopFourthLine2 = Autodesk.Revit.DB.Line.CreateBound(loopSecondElbowP2, maxPoint);
                        CurveLoop edgeLoop2 = new CurveLoop();
                        edgeLoop2.Append(loopFirstLine2);
                        edgeLoop2.Append(loopSecondLine2);
                        edgeLoop2.Append(loopThirdLine2);
                        edgeLoop2.Append(loopFourthLine2);
                        if (!edgeLoop2.IsCounterclockwise(XYZ.BasisZ))
                        {
                            edgeLoop2.Flip();
                        }
                        edgeLoops2.Add(edgeLoop2);
                        roof.CurveLoops = edgeLoops2;
                        return roof;
                    default:
                        GSlab slab = new GSlab(_curObj, _curObj.GetGeometryObjects());
                        slab.GeoType = SlabGeoType.eFlatSlab;
                        slab.Thickness = thickness;
                        slab.TopfaceNormal = XYZ.BasisZ;
                        slab.TopFaceMaxElev = maxPoint.Z;
                        slab.TopFaceMinElev = maxPoint.Z;
                        slab.BottomFaceMinElev = maxPoint.Z - thickness;
                        IList<CurveLoop> edgeLoops3 = new List<CurveLoop>();
                        XYZ loopFirstElbowP3 = new XYZ(maxPoint.X, minPoint.Y, maxPoint.Z);
                        XYZ loopSecondElbowP3 = new XYZ(minPoint.X, maxPoint.Y, maxPoint.Z);
                        Autodesk.Revit.DB.Line loopFirstLine3 = Autodesk.Revit.DB.Line.CreateBound(maxPoint, loopFirstElbowP3);
                        Autodesk.Revit.DB.Line loopSecondLine3 = Autodesk.Revit.DB.Line.CreateBound(loopFirstElbowP3, minPoint);
                        Autodesk.Revit.DB.Line loopThirdLine3 = Autodesk.Revit.DB.Line.CreateBound(minPoint, loopSecondElbowP3);
                        Autodesk.Revit.DB.Line loopFourthLine3 = Autodesk.Revit.DB.Line.CreateBound(loopSecondElbowP3, maxPoint);
                        CurveLoop edgeLoop3 = new CurveLoop();
                        edgeLoop3.Append(loopFirstLine3);
                        edgeLoop3.Append(loopSecondLine3);
                        edgeLoop3.Append(loopThirdLine3);
                        edgeLoop3.Append(loopFourthLine3);
                        if (!edgeLoop3.IsCounterclockwise(XYZ.BasisZ))
                        {
                            edgeLoop3.Flip();
                        }
                        edgeLoops3.Add(edgeLoop3);
                        slab.CurveLoops = edgeLoops3;
                        return slab;
                }
            }
            return null;
        }

        /// <summary>
        /// Main entry: returns the drawing objects for the cached element, each slab followed by
        /// its finish children, in profile order. Each call rebuilds the profile list.
        /// </summary>
        public List<GDrawObject> AnalysisFaceElement()
        {
            List<GDrawObject> chileObjs = new List<GDrawObject>();
            Element rvtele = _curObj.RvtEle;
            if (rvtele is Floor || rvtele is RoofBase || rvtele is Ceiling)
            {
                _profileInfos = GetSysFamilyFaces(rvtele);
            }
            else
            {
                _profileInfos = GetRegularFaces(rvtele);
            }
         
            // No profiles: roof bases first try a flat box outline; everything else, and roof
            // bases with height, become one object carrying the whole cached geometry.
            if (null == _profileInfos)
            {
                if (rvtele is RoofBase)
                {
                    GDrawObject roofbaseobj = getRoofBase(rvtele);
                    if (null != roofbaseobj)
                    {
                        chileObjs.Add(getRoofBase(rvtele));
                        return chileObjs;
                    }
                }
                chileObjs.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                return chileObjs;
            }
            // Declared outside the loop and passed by ref, so a value set for one profile carries
            // into the next.
            bool IsCurtainPanel = false;
            for (int profileIndex = 0; profileIndex < _profileInfos.Count; profileIndex++)
            {

                FaceProfileInfo curProfileInfo = _profileInfos[profileIndex];
                SlabGeoType elementGeoType = SlabGeoType.eFlatSlab;
                bool isAbnormityFace = false;
                // In the roof-base case the type comes only from the top faces: any cylindrical
                // face makes an arc slab, else any conical face a cone slab, else flat, and no
                // profile is marked abnormal.
                if (isLinkInstanceRoofBase(rvtele))
                {
                    if (curProfileInfo.TopFaces.Any(e => e is CylindricalFace))
                    {
                        elementGeoType = SlabGeoType.eArcSlab;
                    }
                    else if (curProfileInfo.TopFaces.Any(e => e is ConicalFace))
                    {
                        elementGeoType = SlabGeoType.eConeSlab;
                    }
                    
                }
                else
                {
                    isAbnormityFace = GFaceConverterHelper.IsAbnormityFace(rvtele, curProfileInfo, ref elementGeoType, ref IsCurtainPanel);

                }

               
                    // Arc and cone slabs are handled only for single-profile elements; with
                    // several profiles all results so far are dropped and the whole geometry is
                    // returned as one object.
                    if (elementGeoType == SlabGeoType.eArcSlab || elementGeoType == SlabGeoType.eConeSlab)
                    {
                        if(_profileInfos.Count>1)
                        {
                            chileObjs.Clear();
                            chileObjs.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
                            return chileObjs;
                        }
				}
                   


                // Non-flat family instances likewise return one whole-geometry object, dropping
                // anything built for earlier profiles.
                if (elementGeoType != SlabGeoType.eFlatSlab && rvtele is FamilyInstance)
				{
					chileObjs.Clear();
					chileObjs.Add(new GDrawObject(_curObj, _curObj.GetGeometryObjects()));
					return chileObjs;
				}




				// Abnormal or curtain-panel profiles keep just their solid as a plain object.
				if (isAbnormityFace || IsCurtainPanel)
                {
                    List<GeometryObject> geoObj = new List<GeometryObject>();
                    geoObj.Add(curProfileInfo.Solid);
                    chileObjs.Add(new GDrawObject(_curObj,geoObj));
                    continue;

                }
                // The slab's geometry starts as this profile's solid; later steps may replace it
                // with an extruded core.
                List<GeometryObject> geoObjGSlab = new List<GeometryObject>();
                geoObjGSlab.Add(curProfileInfo.Solid);
                GSlab globalSlab = new GSlab(_curObj, geoObjGSlab);
                globalSlab.GeoType = elementGeoType;
                switch (elementGeoType)
                {
                    case SlabGeoType.eArcSlab:
                        // Arc slabs need at least two side faces; with fewer, this profile gets no
                        // slab unless the roof-base branch below fills it.
                        List<Face> sideFaces = GetArcSlabSideFaces(curProfileInfo.Faces);
                        if (null != sideFaces && sideFaces.Count >= 2)
                        {
                            // Side faces are mapped back onto the profile solid with strict
                            // matching; only the first top face of the profile is used.
                            Face leftSideFace = GetOriginalFace(sideFaces.First(), curProfileInfo.Solid, _curObj.Transform, true);
                            Face rightSideFace = GetOriginalFace(sideFaces.Last(), curProfileInfo.Solid, _curObj.Transform, true);
                            IList<GDrawObject> arcChildObjs = new List<GDrawObject>();
                            AmendArcSlabInfo(curProfileInfo.TopFaces.First(), leftSideFace as PlanarFace, rightSideFace as PlanarFace, ref globalSlab, ref arcChildObjs);
                            chileObjs.Add(globalSlab);
                            if (arcChildObjs.Count > 0)
                            {
                                chileObjs.AddRange(arcChildObjs);
                            }
                        }
                        // For a link-instance roof base the same slab object is filled again from
                        // its top and bottom face and added only if the side-face branch above has
                        // not added it already.
                        if (isLinkInstanceRoofBase(_curObj.RvtEle))
                        {
                            getRoofBaseArcSlab(curProfileInfo.TopFaces.First(), curProfileInfo.BottomFaces.First(), _curObj.Transform, ref globalSlab);
                            if (!chileObjs.Any(o => ReferenceEquals(o, globalSlab)))
                            {
                                chileObjs.Add(globalSlab);
                            }
                        }
                        continue;
                    case SlabGeoType.eConeSlab:
                        IList<GDrawObject> coneChildObjs = new List<GDrawObject>();
                        SetConeSlabInfo(curProfileInfo, ref globalSlab, ref coneChildObjs);
                        chileObjs.Add(globalSlab);
                        if (coneChildObjs.Count > 0)
                        {
                            chileObjs.AddRange(coneChildObjs);
                        }
                        // ApplyTransform touches every GSlab in the list, finish children derived
                        // from GSlab included; since multi-profile cone elements returned earlier,
                        // the list holds only this profile's objects.
                        if (isLinkInstanceRoofBase(_curObj.RvtEle))
                        {
                            foreach (GDrawObject drawObj in chileObjs)
                            {
                                if (drawObj is GSlab)
                                {
                                    drawObj.ApplyTransform(_curObj.Transform);
                                }
                            }
                        }
                        continue;
                }
                // Flat and oblique slabs: one slab per top face, each paired with a bottom face
                // through AmendSlabInfo.
                for (int i = 0; i < curProfileInfo.TopFaces.Count; i++)
                {
                    Face curTopFace = curProfileInfo.TopFaces[i];
                    // A top face whose normal is not parallel to +Z within 1e-6 makes this slab
                    // oblique.
                    if (!GeometryUtil.IsVecParallel(MultiVersionFunctions.GetPlanceFaceNormal(curTopFace as PlanarFace), new XYZ(0, 0, 1), 0.000001))
                    {
                        globalSlab.GeoType = SlabGeoType.eObliqueSlab;
                    }
                    List<GDrawObject> childObjs = new List<GDrawObject>();
					AmendSlabInfo(curTopFace, curProfileInfo, ref globalSlab, ref childObjs);
                    chileObjs.Add(globalSlab);
                    // A fresh slab with the same solid is prepared for each further top face, so
                    // slabs already added keep their data; children follow their parent in the
                    // list.
                    if (i != curProfileInfo.TopFaces.Count - 1)
                    {
                        globalSlab = new GSlab(_curObj, geoObjGSlab);
                        globalSlab.GeoType = elementGeoType;
                    }
                    if (childObjs.Count > 0)
                    {
                        chileObjs.AddRange(childObjs);
                    }
                }
            }

            return chileObjs;
        }
    }
}
