/*
 * Describes a member cross-section by a type, an integer width and height, and a polygon boundary,
 * and reports its overall width and height according to the type. Rectangles and circles answer
 * from the stored numbers, polygons from the boundary's extents, and any other type gives -1. The
 * boundary is only readable here, through ConstBoundary and Boundary. It must be non-null before a
 * polygon section's size is asked for, or the size call throws.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;

namespace RevitGeometryUtil
{
    /// <summary>
    /// 构件截面类
    /// </summary>
    public class ElementSection
    {
        //截面边界
        protected Boundary2D m_boundary;
        //截面类型
        protected SectionType m_type;
        //截面宽度
        private int m_nWidth;
        //截面高度
        private int m_nHeight;

        /// <summary>
        /// 深度拷贝
        /// </summary>
        /// <returns></returns>
        public ElementSection Clone()
        {
            return null;
        }

        /// <summary>
        /// 返回常量截面
        /// </summary>
        /// <returns></returns>
        public Boundary2D ConstBoundary()
        {
            return m_boundary;
        }

        /// <summary>
        /// 获取截面边界变量
        /// </summary>
        public Boundary2D Boundary
        {
            get { return m_boundary; }
        }

        /// <summary>
        /// 获取截面类型
        /// </summary>
        /// <returns></returns>
        public SectionType GetSectionType()
        {
            return m_type;
        }

        /// <summary>
        /// 设置截面类型
        /// </summary>
        /// <param name="nType"></param>
        public void SetSectionType(SectionType nType)
        {
            m_type = nType;
        }

        /// <summary>
        /// 设置截面宽度
        /// </summary>
        /// <param name="nWidth"></param>
        public void SetWidth(int nWidth)
        {
            m_nWidth = nWidth;
        }

        /// <summary>
        /// 设置截面高度
        /// </summary>
        /// <param name="nHeight"></param>
        public void SetHeight(int nHeight)
        {
            m_nHeight = nHeight;
        }

        /// <summary>
        /// 获取截面宽度
        /// </summary>
        /// <returns></returns>
        public int GetWidth()
        {
            return m_nWidth;
        }

        /// <summary>
        /// 获取截面高度
        /// </summary>
        /// <returns></returns>
        public int GetHeight()
        {
            return m_nHeight;
        }

        /// <summary>
        /// 获取截面长度
        /// </summary>
        /// <returns></returns>
        public int GetSectionWidth()
        {
            // Rectangles and circles return the stored width directly.
            switch (GetSectionType())
            {
                case SectionType.CstRect:
                case SectionType.CstCircle:
                    return GetWidth();
                case SectionType.CstPoly:
                    double dMax = 0;
                    double dMin = 0;
                    // For a polygon the span comes from the boundary's own points, rounded with
                    // Math.Round's default to-even rule, so 12.5 gives 12 and 13.5 gives 14.
                    return (int)Math.Round(m_boundary.GetWidth(dMin, dMax), 0);
                default:
                    // -1 marks a section type with no size rule here.
                    return -1;
            }
        }
        /// <summary>
        /// 获取截面高度
        /// </summary>
        /// <returns></returns>
        public int GetSectionHeight()
        {
            switch (GetSectionType())
            {
                case SectionType.CstRect:
                    return GetHeight();
                // A circle reports its stored width as its height too, so both dimensions are the
                // same number.
                case SectionType.CstCircle:
                    return GetWidth();
                case SectionType.CstPoly:
                    double dMax = 0;
                    double dMin = 0;
                    // Polygon height is the boundary's Y span, rounded the same way as its width.
                    return (int)Math.Round(m_boundary.GetHeight(dMin, dMax), 0);
                default:
                    return -1;
            }
        }
    }
}
