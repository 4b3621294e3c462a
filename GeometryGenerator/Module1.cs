/*
 * Provides geometry helpers for Revit faces and curves: an epsilon range test, a check of whether
 * sampled 3D points follow one U or V isoparametric line of a face, and boundary matching for
 * HermiteFace surfaces. For a HermiteFace, BuildFaceBoundaryCurve builds up to four edge splines
 * once per face, caching them in a caller-owned dictionary. It counts which edge the samples lie
 * near, breaks ties with matchBoundaryIterative, and hands the chosen edge code to
 * generateGGPBoundary. The remaining methods enlarge a tolerance in place or pick default
 * arguments before forwarding to other overloads.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GeometryGenerator;

/// <summary>
///运行库私有实现
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// 判断数值是否位于[-dEpsilon, dEpsilon]范围内
    /// </summary>
    internal static bool IsWithinEpsilon(double dVal, double dEpsilon)
    {
        // Both bounds are inclusive, so dVal equal to ±dEpsilon returns true; a negative dEpsilon
        // makes the range empty and every value returns false.
        return dVal <= dEpsilon && dVal >= -dEpsilon;
    }

    /// <summary>
    /// 检查三维采样点是否落在宿主面的同一条U向或V向等参线上
    /// </summary>
    /// <param name="pSamplePts">3D采样点</param>
    /// <param name="pSampleTangents"></param>
    /// <param name="pFace"></param>
    /// <returns>1表示U参数一致，2表示V参数一致，0表示都不符合，-1表示无法投影的采样点过多</returns>
    internal static int ClassifySamplesOnFace(IList<XYZ> pSamplePts, IList<XYZ> pSampleTangents, Face pFace)
    {
        // Each list holds the distinct U (or V) parameters seen so far with a running count; a
        // sample joins an entry only when its parameter is within the tolerance and the face
        // evaluated at the entry's parameter lies within 0.005 of the sample.
        List<CheckUVStruct> listU = new List<CheckUVStruct>();
        List<CheckUVStruct> listV = new List<CheckUVStruct>();
        int ptNum = pSamplePts.Count;
        BoundingBoxUV bounding = pFace.GetBoundingBox();
        double dEpsilonU, dEpsilonV;
        double dUDif = bounding.Max.U - bounding.Min.U;
        double dVDif = bounding.Max.V - bounding.Min.V;
        // Parameter tolerances start at 0.002 and are scaled by the range when the range is below
        // 1.0, e.g. a U range of 0.5 gives dEpsilonU = 0.5 × 0.002 = 0.001, while a range of 3.0
        // keeps 0.002.
        dEpsilonU = dEpsilonV = 0.002;
        int nonIntersectNum = 0;
        if (dUDif < 1.0)
        {
            dEpsilonU = dUDif * dEpsilonU;
        }
        // Exact type comparison, so only RevolvedFace itself gets the extra U tightening, e.g.
        // 0.002 × 0.05 = 0.0001.
        if (pFace.GetType() == typeof(RevolvedFace))
        {
            dEpsilonU *= 0.05;
        }
        if (dVDif < 1.0)
        {
            dEpsilonV = dVDif * dEpsilonV;
        }

        // Samples whose derivative in a direction has zero length cannot be assigned a parameter
        // there; they are counted separately and later treated as compatible with whichever single
        // line is found.
        int nUSilhouetteNum = 0, nVSilhouetteNum = 0;
        foreach (var pt in pSamplePts)
        {
            // A null projection means the sample cannot be placed on the face; it is counted in
            // nonIntersectNum and also treated as compatible in the final tests.
            var ret = pFace.Project(pt);
            if (ret != null)
            {
                var uv = ret.UVPoint;
                // The derivative transform gives the U derivative in BasisX and the V derivative
                // in BasisY, which decide whether each direction can use this sample.
                Transform tr = pFace.ComputeDerivatives(uv);
                if (!tr.BasisX.IsZeroLength())
                {
                    bool find = false;
                    for (int i = 0; i < listU.Count; ++i)
                    {
                        CheckUVStruct item = listU[i];
                        Double param = item.m_dParam;
                        // The first matching entry wins, so a sample adds to at most one U entry;
                        // the 3D distance check rejects entries whose parameter is close but whose
                        // point on the face is far from the sample.
                        if (Math.Abs(uv.U - param) < dEpsilonU && pFace.Evaluate(new UV(param, uv.V)).DistanceTo(pt) < 0.005)
                        {
                            item.m_iCount += 1;
                            find = true;
                            break;
                        }
                    }
                    if (!find)
                    {
                        // No existing entry matched, so this sample's U starts a new entry; its
                        // starting count comes from the CheckUVStruct constructor.
                        CheckUVStruct checkUV = new CheckUVStruct(uv.U);
                        listU.Add(checkUV);
                    }
                }
                else
                    ++nUSilhouetteNum;
                if (!tr.BasisY.IsZeroLength())
                {
                    bool find = false;
                    for (int i = 0; i < listV.Count; ++i)
                    {
                        CheckUVStruct item = listV[i];
                        Double param = item.m_dParam;
                        if (Math.Abs(uv.V - param) < dEpsilonV && pFace.Evaluate(new UV(uv.U, param)).DistanceTo(pt) < 0.005)
                        {
                            item.m_iCount += 1;
                            find = true;
                            break;
                        }
                    }
                    if (!find)
                    {
                        CheckUVStruct checkUV = new CheckUVStruct(uv.V);
                        listV.Add(checkUV);
                    }
                }
                else
                    ++nVSilhouetteNum;

            }
            else
            {
                ++nonIntersectNum;
            }
        }

        // Too many unprojectable samples gives -1 before any line test: above 20 samples the limit
        // is 30%, otherwise 50%. E.g. 30 samples with 10 failures gives 10 > 9, so -1; 10 samples
        // with 5 failures gives 5 > 5 false, so testing continues.
        if (ptNum > 20)
        {
            if (nonIntersectNum > (double)(ptNum) * 0.3)
            {
                return -1;
            }
        }
        else
        {
            if (nonIntersectNum > (double)(ptNum) * 0.5)
            {
                return -1;
            }
        }
        // One U entry qualifies when its count plus silhouette and unprojected samples covers
        // every sample; U is tested before V, so 1 wins when both directions qualify.
        if (listU.Count == 1)
        {
            if (listU[0].m_iCount + nUSilhouetteNum + nonIntersectNum >= ptNum)
            {
                //U方向符合参数曲线要求
                return 1;
            }
        }
        else if (listU.Count == 2)
        {
            // Two U entries are tolerated only with at least one silhouette sample and more than
            // five samples, and only when one entry holds a single sample, which the +1 below
            // forgives as an outlier.
            if (nUSilhouetteNum > 0 && ptNum > 5)
            {
                CheckUVStruct checkUS = null;
                // When neither entry has a count of 1, checkUS stays null and the two-entry case
                // fails.
                if (listU[0].m_iCount == 1)
                {
                    checkUS = listU[1];
                }
                else if (listU[1].m_iCount == 1)
                {
                    checkUS = listU[0];
                }
                // E.g. 8 samples, the larger entry holding 6 and one silhouette sample: 6 + 1 + 0
                // + 1 = 8 ≥ 8, so 1 is returned.
                if (checkUS != null && checkUS.m_iCount + nUSilhouetteNum + nonIntersectNum + 1 >= ptNum)
                {
                    return 1;
                }
            }

        }
        // Same tests as for U, applied to the V entries and returning 2.
        if (listV.Count == 1)
        {
            if (listV[0].m_iCount + nVSilhouetteNum + nonIntersectNum >= ptNum)
            {
                //V方向符合参数曲线要求
                return 2;
            }
        }
        else if (listV.Count == 2)
        {
            if (nVSilhouetteNum > 0 && ptNum > 5)
            {
                CheckUVStruct checkUS = null;
                if (listV[0].m_iCount == 1)
                {
                    checkUS = listV[1];
                }
                else if (listV[1].m_iCount == 1)
                {
                    checkUS = listV[0];
                }
                if (checkUS != null && checkUS.m_iCount + nVSilhouetteNum + nonIntersectNum + 1 >= ptNum)
                {
                    return 2;
                }
            }
        }
        // Reached when neither direction qualifies; an empty sample list also ends here with 0.
        return 0;
    }

    /// <summary>
    /// Counts samples within each curve's tolerance and returns 1 or 2 for the curve with more
    /// hits, or 0 when neither has any. On a nonzero tie it halves both tolerances and recurses,
    /// e.g. both match 10 at 1.0, then at 0.5 curve 1 keeps 10 and curve 2 keeps 4, so 1. Recursion
    /// ends only when the counts differ or both reach zero.
    /// </summary>
    internal static int matchBoundaryIterative(IList<XYZ> pSamplePts,
                                                                            Curve pCurve1,
                                                                            Curve pCurve2,
                                                                            double dEpsilon1,
                                                                            double dEpsilon2)
    {
        int nMatch1 = 0;
        int nMatch2 = 0;
        foreach (var pt in pSamplePts)
        {
            // Samples are scaled by 1000 to match the boundary splines, whose points are built
            // with the same factor.
            var tabPt = pt.Multiply(1000.0);
            if (pCurve1.Distance(tabPt)  < dEpsilon1)
            {
                ++nMatch1;
            }
            if (pCurve2.Distance(tabPt)  < dEpsilon2)
            {
                ++nMatch2;
            }
        }
        if (nMatch1 == nMatch2)
        {
            if (nMatch1 == 0)
            {
                return 0;
            }
            else
            {
                return matchBoundaryIterative(pSamplePts, pCurve1, pCurve2, dEpsilon1 * 0.5, dEpsilon2 * 0.5);
            }
        }
        else
        {
            return nMatch1 > nMatch2 ? 1 : 2;
        }

    }
    /// <summary>
    /// 生成pface面的pCurve线的边界参数曲线
    /// </summary>
    /// <param name="pSamplePts"></param>
    /// <param name="pCurve"></param>
    /// <param name="pFace"></param>
    /// <param name="pDictBoundaries"></param>
    /// <returns></returns>
    internal unsafe static ggp.CCurve2d* BuildFaceBoundaryCurve(IList<XYZ> pSamplePts,
        Curve pCurve,
        Face pFace,
        System.Collections.Generic.Dictionary<Face, FaceBoundaryies> pDictBoundaries)
    {
        // 判断pFace是否是HermiteFace类型面，是则需要生成边界曲线
        if (pFace.GetType() == typeof(HermiteFace))
        {
            // Only HermiteFace surfaces get boundary matching; every other face type falls through
            // to the null return.
            HermiteFace hermFace = (HermiteFace)pFace as HermiteFace;
            // 取得原始曲面的参数范围，获得变量
            BoundingBoxUV pBBox = pFace.GetBoundingBox();
            double dMaxU = pBBox.Max.U;
            double dMaxV = pBBox.Max.V;
            double dMinU = pBBox.Min.U;
            double dMinV = pBBox.Min.V;

            // 构造原始面的四条边的Curve3D表示
            List<double> vectU = new List<double>();
            List<double> vectV = new List<double>();
            // vectU holds dMinU, the interior knots from get_Params(0) lying more than 0.0001
            // inside the range, then dMaxU, so no near-duplicate of an end is added. E.g. range
            // [0,1] with params 0, 0.00005, 0.5, 1 gives [0, 0.5, 1].
            vectU.Add(dMinU);
            foreach (double dParam in hermFace.get_Params(0))
            {
                if (dParam - dMinU > 0.0001 && dParam - dMaxU < -0.0001)
                {
                    vectU.Add(dParam);
                }
            }
            vectU.Add(dMaxU);

            // The same filtering for V, using get_Params(1) and the V range.
            vectV.Add(dMinV);
            foreach (double dParam in hermFace.get_Params(1))
            {
                if (dParam - dMinV > 0.0001 && dParam - dMaxV < -0.0001)
                {
                    vectV.Add(dParam);
                }
            }
            vectV.Add(dMaxV);

            FaceBoundaryies pFaceBoundary;
            // Boundaries are built once per face and cached in the dictionary. The cache entry is
            // stored before its curves are filled in. When the dictionary is null, the boundaries
            // are built without caching.
            if (pDictBoundaries==null || !(pDictBoundaries.ContainsKey(pFace)))
            {
                pFaceBoundary = new FaceBoundaryies();
                // 查找是否是退化边界
                if (pDictBoundaries != null)
                {
                    pDictBoundaries[pFace] = pFaceBoundary;
                }

                List<XYZ> pts = null;
                List<XYZ> pts1 = null;
                // Derivatives at the two opposite corners decide which edges are built: a
                // zero-length V derivative at (dMinU, dMinV) skips the U-min edge, at (dMaxU,
                // dMaxV) the U-max edge; BasisX does the same for the V edges below.
                Transform tr1 = hermFace.ComputeDerivatives(new UV(dMinU, dMinV));
                Transform tr2 = hermFace.ComputeDerivatives(new UV(dMaxU, dMaxV));
                if (!tr1.BasisY.IsZeroLength())
                {
                    pts = new List<XYZ>();
                }
                if (!tr2.BasisY.IsZeroLength())
                {
                    pts1 = new List<XYZ>();
                }
                // Each U edge gets one point per V parameter, taken from the derivative
                // transform's origin and scaled by 1000.
                foreach (double dV in vectV)
                {
                    if (pts != null)
                    {
                        Transform tr = hermFace.ComputeDerivatives(new UV(dMinU, dV));
                        pts.Add(tr.Origin.Multiply(1000.0));
                    }
                    if (pts1 != null)
                    {
                        Transform tr = hermFace.ComputeDerivatives(new UV(dMaxU, dV));
                        pts1.Add(tr.Origin.Multiply(1000.0));
                    }
                }
                if (pts!=null)
                {
                    try
                    {
                        // If spline creation throws, the edge stays null and is ignored in all
                        // later matching.
                        pFaceBoundary.m_pUMin = HermiteSpline.Create(pts, false);
                    }
                    catch (Exception)
                    {
                        pFaceBoundary.m_pUMin = null;
                    }
                    pts = null;
                }

                if (pts1!=null)
                {
                    try
                    {
                        pFaceBoundary.m_pUMax = HermiteSpline.Create(pts1, false);
                    }
                    catch (Exception)
                    {
                        pFaceBoundary.m_pUMax = null;
                    }
                    pts1 = null;
                }

                // Both lists are null at this point, so each V edge gets a point list only when
                // its BasisX test passes.
                if (!tr1.BasisX.IsZeroLength())
                {
                    pts = new List<XYZ>();
                }
                if (!tr2.BasisX.IsZeroLength())
                {
                    pts1 = new List<XYZ>();
                }
                // Each V edge gets one point per U parameter, at dMinV and dMaxV respectively.
                foreach (double dU in vectU)
                {
                    if (pts != null)
                    {
                        Transform tr = hermFace.ComputeDerivatives(new UV(dU, dMinV));
                        pts.Add(tr.Origin.Multiply(1000.0));
                    }
                    if (pts1 != null)
                    {
                        Transform tr = hermFace.ComputeDerivatives(new UV(dU, dMaxV));
                        pts1.Add(tr.Origin.Multiply(1000.0));
                    }
                }
                if (pts!=null)
                {
                    try
                    {
                        pFaceBoundary.m_pVMin = HermiteSpline.Create(pts, false);
                    }
                    catch (Exception)
                    {
                        pFaceBoundary.m_pVMin = null;
                    }
                }

                if (pts1!=null)
                {
                    try
                    {
                        pFaceBoundary.m_pVMax = HermiteSpline.Create(pts1, false);
                    }
                    catch (Exception)
                    {
                        pFaceBoundary.m_pVMax = null;
                    }
                }
                // Edges shorter than 0.0001 are dropped to null, which removes them from matching
                // and gives them a zero tolerance.
                if (pFaceBoundary.m_pUMin != null)
                {
                    if (pFaceBoundary.m_pUMin.Length < 0.0001)
                    {
                        pFaceBoundary.m_pUMin = null;
                    }
                }
                if (pFaceBoundary.m_pUMax != null)
                {
                    if (pFaceBoundary.m_pUMax.Length < 0.0001)
                    {
                        pFaceBoundary.m_pUMax = null;
                    }
                }
                if (pFaceBoundary.m_pVMin != null)
                {
                    if (pFaceBoundary.m_pVMin.Length < 0.0001)
                    {
                        pFaceBoundary.m_pVMin = null;
                    }
                }
                if (pFaceBoundary.m_pVMax != null)
                {
                    if (pFaceBoundary.m_pVMax.Length < 0.0001)
                    {
                        pFaceBoundary.m_pVMax = null;
                    }
                }

            }
            else
            {
                // A cached record is reused as is; the vectU and vectV lists built above are then
                // not used.
                pFaceBoundary = pDictBoundaries[pFace];
            }
            // 统计能够找到对应参数边UMin的样本点的数量
            int nMinU = 0;
            // 统计能够找到对应参数边UMax的样本点的数量
            int nMaxU = 0;
            // 统计能够找到对应参数边VMin的样本点的数量
            int nMinV = 0;
            // 统计能够找到对应参数边VMax的样本点的数量
            int nMaxV = 0;
            // Each edge's tolerance equals its length (0.001 × 1000 cancels), capped at 1.0 below,
            // e.g. length 0.4 gives 0.4 and length 25 gives 1.0; null edges keep 0 and never
            // match.
            double dBoundaryEpsilonUMin = 0.0;
            double dBoundaryEpsilonUMax = 0.0;
            double dBoundaryEpsilonVMin = 0.0;
            double dBoundaryEpsilonVMax = 0.0;
            if (pFaceBoundary.m_pUMin != null)
            {
                dBoundaryEpsilonUMin = pFaceBoundary.m_pUMin.Length * 0.001 * 1000.0;
            }
            if (pFaceBoundary.m_pUMax != null)
            {
                dBoundaryEpsilonUMax = pFaceBoundary.m_pUMax.Length * 0.001 * 1000.0;
            }
            if (pFaceBoundary.m_pVMin != null)
            {
                dBoundaryEpsilonVMin = pFaceBoundary.m_pVMin.Length * 0.001 * 1000.0;
            }
            if (pFaceBoundary.m_pVMax != null)
            {
                dBoundaryEpsilonVMax = pFaceBoundary.m_pVMax.Length * 0.001 * 1000.0;
            }
            if (dBoundaryEpsilonUMin > 1.0)
            {
                dBoundaryEpsilonUMin = 1.0;
            }
            if (dBoundaryEpsilonUMax > 1.0)
            {
                dBoundaryEpsilonUMax = 1.0;
            }
            if (dBoundaryEpsilonVMin > 1.0)
            {
                dBoundaryEpsilonVMin = 1.0;
            }
            if (dBoundaryEpsilonVMax > 1.0)
            {
                dBoundaryEpsilonVMax = 1.0;
            }

            // A sample is tested against every edge, so one sample can count toward several edges
            // at once.
            foreach (var pt in pSamplePts)
            {
                // 将采样点的单位修改为毫米
                var radius = pt.Multiply(1000.0);
                // 检查该采样点是否可以在四条边界线上找到对应点，如果可以则累加边界线对应的点数
                if (pFaceBoundary.m_pUMin!=null && pFaceBoundary.m_pUMin.Distance(radius) < dBoundaryEpsilonUMin)
                {
                    ++nMinU;
                }
                if (pFaceBoundary.m_pUMax !=null && pFaceBoundary.m_pUMax.Distance(radius) < dBoundaryEpsilonUMax)
                {
                    ++nMaxU;
                }
                if (pFaceBoundary.m_pVMin !=null && pFaceBoundary.m_pVMin.Distance(radius)  < dBoundaryEpsilonVMin)
                {
                    ++nMinV;
                }
                if (pFaceBoundary.m_pVMax != null && pFaceBoundary.m_pVMax.Distance(radius) < dBoundaryEpsilonVMax)
                {
                    ++nMaxV;
                }
            }
            // 1表示边界线是UMin边界线，2表示边界线是UMax边界线，3表示边界线是VMin边界线，4表示VMax边界线
            int nFindResult = 0;
            int nMaxPtsNum = 0;
            // The U edges are compared first and the larger count wins. On a nonzero tie the pair
            // is accepted only when all samples match (fewer than 10) or more than 80% match (10
            // or more). matchBoundaryIterative then splits them at half tolerance, defaulting to
            // U-min when it returns 0. E.g. 12 samples, both 11: 11 > 9.6, accepted.
            if (nMinU > nMaxU)
            {
                nMaxPtsNum = nMinU;
                nFindResult = 1;
            }
            else if (nMinU < nMaxU)
            {
                nMaxPtsNum = nMaxU;
                nFindResult = 2;
            }
            else if (nMinU > 0)
            {
                if ((pSamplePts.Count < 10 && pSamplePts.Count == nMinU) || (pSamplePts.Count > 9 && (double)pSamplePts.Count * 0.8 < nMinU))
                {
                    int nRet = matchBoundaryIterative(pSamplePts, pFaceBoundary.m_pUMin, pFaceBoundary.m_pUMax, dBoundaryEpsilonUMin * 0.5, dBoundaryEpsilonUMax * 0.5);
                    if (nRet == 1)
                    {
                        nFindResult = 1;
                    }
                    else if (nRet == 2)
                    {
                        nFindResult = 2;
                    }
                    else
                    {
                        nFindResult = 1;
                    }
                    nMaxPtsNum = nMinU;
                }
            }

            // V-min takes over on a strictly larger count; on a tie that meets the same threshold,
            // the current U edge is kept unless matchBoundaryIterative prefers V-min. When
            // nFindResult is still 0 the switch has no case and nothing changes.
            if (nMinV > nMaxPtsNum)
            {
                nMaxPtsNum = nMinV;
                nFindResult = 3;
            }
            else if (nMinV == nMaxPtsNum)
            {
                if ((pSamplePts.Count < 10 && pSamplePts.Count == nMinV) || (pSamplePts.Count > 9 && (double)pSamplePts.Count * 0.8 < nMinV))
                {
                    switch (nFindResult)
                    {
                        case 1:
                        {
                            int nRet = matchBoundaryIterative(pSamplePts, pFaceBoundary.m_pUMin, pFaceBoundary.m_pVMin, dBoundaryEpsilonUMin * 0.5, dBoundaryEpsilonVMin * 0.5);
                            nFindResult = nRet == 2 ? 3 : 1;
                        }
                        break;
                        case 2:
                        {
                            int nRet = matchBoundaryIterative(pSamplePts, pFaceBoundary.m_pUMax, pFaceBoundary.m_pVMin, dBoundaryEpsilonUMax * 0.5, dBoundaryEpsilonVMin * 0.5);
                            nFindResult = nRet == 2 ? 3 : 2;
                        }
                        break;
                    }
                }
            }
            // V-max is compared last against whatever edge leads so far, with the same strict-win
            // and tie-break rules, including a V-min against V-max tie.
            if (nMaxV > nMaxPtsNum)
            {
                nMaxPtsNum = nMaxV;
                nFindResult = 4;
            }
            else if (nMaxV == nMaxPtsNum)
            {
                if ((pSamplePts.Count < 10 && pSamplePts.Count == nMaxV) || (pSamplePts.Count > 9 && (double)pSamplePts.Count * 0.8 < nMaxV))
                {
                    switch (nFindResult)
                    {
                        case 1:
                        {
                            int nRet = matchBoundaryIterative(pSamplePts, pFaceBoundary.m_pUMin, pFaceBoundary.m_pVMax, dBoundaryEpsilonUMin * 0.5, dBoundaryEpsilonVMax * 0.5);
                            nFindResult = nRet == 2 ? 4 : 1;
                        }
                        break;
                        case 2:
                        {
                            int nRet = matchBoundaryIterative(pSamplePts, pFaceBoundary.m_pUMax, pFaceBoundary.m_pVMax, dBoundaryEpsilonUMax * 0.5, dBoundaryEpsilonVMax * 0.5);
                            nFindResult = nRet == 2 ? 4 : 2;
                        }
                        break;
                        case 3:
                        {
                            int nRet = matchBoundaryIterative(pSamplePts, pFaceBoundary.m_pVMin, pFaceBoundary.m_pVMax, dBoundaryEpsilonVMin * 0.5, dBoundaryEpsilonVMax * 0.5);
                            nFindResult = nRet == 2 ? 4 : 3;
                        }
                        break;
                    }
                }
            }

            // Final acceptance: fewer than 10 samples must all lie on the chosen edge, otherwise
            // more than 80% must, e.g. 20 samples need at least 17 (> 16). generateGGPBoundary
            // then gets the edge code and the parameter box.
            if (pSamplePts.Count < 10)
            {
                if (nMaxPtsNum == pSamplePts.Count)
                {
                    return generateGGPBoundary(pFace, pCurve, pFaceBoundary, nFindResult, dMinU, dMaxU, dMinV, dMaxV);
                }
            }
            else
            {
                if ((double)nMaxPtsNum > (double)pSamplePts.Count * 0.8)
                {
                    return generateGGPBoundary(pFace, pCurve, pFaceBoundary, nFindResult, dMinU, dMaxU, dMinV, dMaxV);
                }
            }
        }
        // Null for non-Hermite faces and for Hermite faces where no edge gathers enough samples.
        return null;
    }
    /// <summary>
    /// Updates the caller's value through the pointer: first raises it to at least dMiniTolerance,
    /// then enlarges it. Below 0.001 it adds 0.001, otherwise it multiplies by 1.25. E.g. minimum
    /// 0.0005 with value 0.0002 becomes 0.0005 then 0.0015; a value of 0.004 becomes 0.005.
    /// </summary>
    internal unsafe static void MagnifyTolerance(double dMiniTolerance, double* dTolerance)
    {
        if (*dTolerance < dMiniTolerance)
        {
            *dTolerance = dMiniTolerance;
        }
        double dMyTolerance = *dTolerance;
        if (dMyTolerance < 0.001)
        {
            *dTolerance = 0.001 + dMyTolerance;
        }
        else
        {
            *dTolerance = dMyTolerance * 1.25;
        }
    }
    /// <summary>
    /// Forwards to the four-argument overload with curve and point swapped into that overload's
    /// order and true as the last argument.
    /// </summary>
    internal static unsafe ggp.CSurface* CreateSurfaceFromCurve(ggp.Point* pt, ggp.CCurve3d* pCurve, ggp.Interval* rangeV)
    {
        return CreateSurfaceFromCurve(pCurve, pt, rangeV, true);
    }
    /// <summary>
    /// Passes 3.0 to the two-argument overload unless the curve is an Arc whose radius ×
    /// 304.803706413 is below 3.0, in which case 0.9 of that scaled radius is used. E.g. a scaled
    /// radius of 2.0 gives 1.8; non-arc curves keep 3.0.
    /// </summary>
    internal unsafe static ggp.CBody* CreateBodyFromCurve(Curve pCurve)
    {
        double num = 3.0;
        Arc arc = pCurve as Arc;
        if (arc != null && arc.Radius * 304.803706413 < 3.0)
        {
            num = arc.Radius * 0.9 * 304.803706413;
        }
        return CreateBodyFromCurve(pCurve, num);
    }
}
