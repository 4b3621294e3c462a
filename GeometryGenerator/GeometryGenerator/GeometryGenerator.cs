/*
 * Static entry points that hand Revit curves to Module1 routines and return their results as raw
 * unmanaged pointers. BodyBuilder sends a Revit Solid to one shared BrepBuilder instance, which
 * fills a caller-supplied list and is then cleared. The remaining classes only hold data: four
 * boundary curves, a parameter with a count, and a spline paired with a parameter.
 */
using System.Collections.Generic;
using System.Runtime;
using System.Collections;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;

namespace GeometryGenerator
{
    public class GeometryUtilFuncs
    {
        public static unsafe void* GenerateCurve3d(Autodesk.Revit.DB.Curve curve)
        {
            // The curve goes through with zeroed doubles, false and zeroed longs; the pointer from
            // Module1 is returned unchanged, with no null check here.
            void* ptr = Module1.fhd(curve, 0.0, 0.0, false, 0L, 0L);
            return ptr;
        }

        public static unsafe void* GenerateSweepBody(Autodesk.Revit.DB.Curve pCurve, double dRadius)
        {
            // The radius is passed straight through without any range check, so zero or negative
            // values reach Module1 as given.
            void* ptr = Module1.fhx(pCurve, dRadius);
            return ptr;
        }

        public static unsafe void* GenerateMultiSweepBody(IList<Autodesk.Revit.DB.Curve> listCurve, double dRadius)
        {
            // The whole curve list goes in one call; an empty list is not rejected at this level.
            void* ptr = Module1.fid(listCurve, dRadius);
            return ptr;
        }

        public static unsafe void* GenerateSweepBodyFromCurve(Autodesk.Revit.DB.Curve pCurve)
        {
            void* ptr = Module1.CreateBodyFromCurve(pCurve);
            return ptr;
        }
    }
    internal class FaceBoundaryies
    {
        // Fields
        public Autodesk.Revit.DB.Curve m_pUMin;
        public Autodesk.Revit.DB.Curve m_pUMax;
        public Autodesk.Revit.DB.Curve m_pVMin;
        public Autodesk.Revit.DB.Curve m_pVMax;
    }
}

internal class CheckUVStruct
{
    // Methods
    public CheckUVStruct(double dParam)
    {
        this.m_dParam = dParam;
        // A new record starts counting at one rather than zero.
        this.m_iCount = 1;
    }

    // Fields
    public double m_dParam;
    public int m_iCount;
}
internal class HermiteFaceGridInfo
{
    // Methods
    public HermiteFaceGridInfo(HermiteSpline pSpline, double dParam)
    {
        this.m_pSpline = pSpline;
        this.m_dParam = dParam;
    }

    // Fields
    public HermiteSpline m_pSpline;
    public double m_dParam;
}

namespace GeometryGenerator
{
    public class BodyBuilder
    {
        public static void SetTopologyMaxFaceCount(int iMaxFaceCount)
        {
            // The limit is set on the shared instance, so it applies to every later CreateBrepBody
            // call until it is set again.
            BrepBuilder.GetInstance().SetTopologyMaxFaceCount(iMaxFaceCount);
        }

        public static void CreateBrepBody(Autodesk.Revit.DB.Solid solid, IList<GGPGeoObject> listResult)
        {
            BrepBuilder.GetInstance().CreateBrepBodyEx(solid, listResult);
            // BrepBuilder is a single shared instance, so it is cleared after each build to keep
            // this call's state out of the next one.
            BrepBuilder.GetInstance().Clear();
        }
    }
}
