/*
 * Stores a cross-section as a type, integer width and height, and a 2D boundary, and reports the
 * section's width and height. GetSectionWidth and GetSectionHeight choose their source by section
 * type. Rectangles use the stored values and circles use the width for both. Polygons measure the
 * boundary's X or Y extent and round it to an integer. Any other type gives -1.
 */
using Autodesk.Revit.DB;
using System;

namespace RevitGeometryUtil
{
    public class ElementSection
    {
        /// <summary>
        /// 截面边界二维信息
        /// </summary>
        protected Boundary2D m_boundary;

        public ElementSection Clone()
        {
            return null;
        }

        /// <summary>
        /// 获取的截面边界
        /// </summary>
        /// <returns>获取的截面边界</returns>
        public Boundary2D ConstBoundary()
        {
            return m_boundary;
        }

        /// <summary>
        /// 截面边界
        /// </summary>
        public Boundary2D Boundary
        {
            get
            {
                return m_boundary;
            }
        }

        /// <summary>
        /// 获取截面类型
        /// </summary>
        /// <returns>截面类型</returns>
        public SectionType GetSectionType()
        {
            return m_type;
        }

        /// <summary>
        /// 设置截面类型
        /// </summary>
        /// <param name="nType">截面类型</param>
        public void SetSectionType(SectionType nType)
        {
            m_type = nType;
        }
        /// <summary>
        /// 设置圆长方宽
        /// </summary>
        /// <param name="nWidth">宽，圆长</param>
        public void SetWidth(int nWidth)
        {
            m_nWidth = nWidth;
        }
        /// <summary>
        /// 设置圆度
        /// </summary>
        /// <param name="nHeight">高，圆度</param>
        public void SetHeight(int nHeight)
        {
            m_nHeight = nHeight;
        }
        /// <summary>
        /// 获取宽
        /// </summary>
        /// <returns>宽</returns>
        public int GetWidth()
        {
            return m_nWidth;
        }
        /// <summary>
        /// 获取高
        /// </summary>
        /// <returns>高</returns>
        public int GetHeight()
        {
            return m_nHeight;
        }
        /// <summary>
        /// 获取截面宽
        /// </summary>
        /// <returns>宽度</returns>
        public int GetSectionWidth()
        {
            SectionType profileType = GetSectionType();
            switch (profileType)
            {
                // Rectangle and circle share a case, so both report the stored width.
                case SectionType.CstRect://矩形
                case SectionType.CstCircle://圆形
                    return GetWidth();
                case SectionType.CstPoly://多边形
                    double dMin = 0;
                    double dMax = 0;
                    // The zero arguments are overwritten inside Boundary2D.GetWidth. Math.Round
                    // with 0 digits rounds a midpoint to the even integer, so an extent of 2.5
                    // gives 2. An empty boundary makes the measurement throw.
                    return (int)Math.Round(m_boundary.GetWidth(dMax, dMin), 0);
                default:
                    return -1;
            }
        }
        /// <summary>
        /// 获取截面高
        /// </summary>
        /// <returns>高度</returns>
        public int GetSectionHeight()
        {
            SectionType profileType = GetSectionType();
            switch (profileType)
            {
                case SectionType.CstRect://矩形
                    return GetHeight();
                case SectionType.CstCircle://圆形
                    // A circle reports its width as its height too, so its two sides are equal.
                    return GetWidth();
                case SectionType.CstPoly://多边形
                    double dMin = 0;
                    double dMax = 0;
                    // Same rounding as the width, applied to the boundary's Y extent.
                    return (int)Math.Round(m_boundary.GetHeight(dMax, dMin), 0);
                default:
                    return -1;
            }
        }

        private int m_nWidth;//圆长方宽
        private int m_nHeight;//圆度方高
        protected SectionType m_type;//截面类型
    }
}
