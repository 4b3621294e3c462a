/*
 * Holds a polygon as an ordered list of curves and builds its text form from them. Callers fill
 * the list by replacing it, appending, inserting at a position or removing by index or by curve.
 * Equals compares two polygons by curve count and then by that text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeZa.Geometry;
using ZenbeZa.GModel;
using ZenbeZa.GModel.Geometry;

namespace ZenbeZa.Shape
{
    /// <summary>
    /// 使用曲线组成的多边形
    /// </summary>
    public class Polygon2DForCurve : GProperty
    {
        /// <summary>
        /// 曲线集合
        /// </summary>

        private List<GCurve> m_CurveList = new List<GCurve>();


        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string strString = "";
            // Only each curve's start point is written: a line as x,y and an arc as
            // x,y,radius,arcType, joined by semicolons. A line starting at (0,0) followed by an
            // arc starting at (10,0) with radius 5 and type 1 gives 0,0;10,0,5,1. A curve of any
            // other type adds only its separator.
            for(int i = 0; i< m_CurveList.Count; i++)
            {
                GCurve pCurve = m_CurveList[i];
                Point2D pStartPt = pCurve.StarPoint;
                if(pCurve is GLine2D)
                {
                    strString  += string.Format("{0},{1}",pStartPt.X, pStartPt.Y);
                }
                else if(pCurve is GArc2D)
                {
                    GArc2D pArc = pCurve as GArc2D;
                    strString += string.Format("{0},{1},{2},{3}", pStartPt.X, pStartPt.Y, pArc.Radius, pArc.ArcType);
                }

                if(i < m_CurveList.Count - 1)
                    strString += ";";
            }

            return strString;
        }
        /// <summary>
        /// 设置曲线集合
        /// </summary>
        /// <param name="oCurveList"></param>
        public void SetCurveList(List<GCurve> oCurveList)
        {
            // The given list is kept by reference, so later changes made through either the
            // caller's list or this object show in both.
            m_CurveList = oCurveList;
        }

        /// <summary>
        /// 添加曲线
        /// </summary>
        /// <param name="oCurve"></param>
        public void AddCurve(GCurve oCurve)
        {
            m_CurveList.Add(oCurve);
        }

        /// <summary>
        /// 插入曲线
        /// </summary>
        /// <param name="nPos"></param>
        /// <param name="oCurve"></param>
        /// <returns></returns>
        public bool InsetCurve(int nPos, GCurve oCurve)
        {
            // The position may equal Count, which appends at the end; anything outside 0 to Count
            // returns false and leaves the list unchanged.
            if(nPos < 0 || nPos > m_CurveList.Count)
                return false;

            m_CurveList.Insert(nPos, oCurve);
            return true;
        }

        /// <summary>
        /// 根据索引删除曲线
        /// </summary>
        /// <param name="nPos"></param>
        /// <returns></returns>
        public bool RemoveCurve(int nPos)
        {
            // Only existing indices, 0 to Count-1, are accepted.
            if(nPos < 0 || nPos >= m_CurveList.Count)
                return false;

            m_CurveList.RemoveAt(nPos);
            return true;
        }

        /// <summary>
        /// 移除曲线
        /// </summary>
        /// <param name="oCurve"></param>
        public void RemoveCurve(GCurve oCurve)
        {
            m_CurveList.Remove(oCurve);
        }

        /// <summary>
        /// 重载
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (!(obj is Polygon2DForCurve))
            {
                return false;
            }
            Polygon2DForCurve pPoly = obj as Polygon2DForCurve;
            // The curve counts are compared first, then the geometry as given by ToString.
            if(pPoly.m_CurveList.Count != m_CurveList.Count)
               return false;

            // Because the text holds only start points, radii and arc types, polygons whose curves
            // differ elsewhere, such as in end points, still compare equal.
            return pPoly.ToString() == ToString();
        }
    }
}
