/*
 * Classifies a column base solid by its single top and bottom faces and derives its section sizes
 * and height. IsAbnormitySolid must run first for an element, because it finds the faces, stores
 * them in two static fields shared by the class, and returns true for an irregular shape.
 * GetColumnBaseInfo and GetColumnBaseType then read those stored faces rather than the element
 * they are given, so calls for different elements must not interleave. GetColumnBaseInfo can swap
 * the stored faces, and the swap remains for later calls.
 */
using Autodesk.Revit.DB;
using GLDRevitAPI;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;
using Revit2GFCModel;


namespace Revit2GFCOperation
{
    public class ColumnBaseOperation
    {
        #region 成员变量
        /// <summary>
        /// 顶面
        /// </summary>
        private static Face m_TopFace;

        /// <summary>
        /// 底面
        /// </summary>
        private static Face m_BottomFace;

        /// <summary>
        /// Members take the values 0 to 8 in declaration order and GetColumnBaseType returns them
        /// as int, so reordering them changes the codes produced.
        /// </summary>
        public enum ColumnBaseTypeEnum
        {
            ENUM_JXSZD = 0, //矩形上柱墩
            ENUM_YXSZD, //园型上柱墩
            ENUM_LTXSZD, //棱台形上柱墩
            ENUM_YTXSZD, //圆台形上柱墩
            ENUM_XFSYXSZD, //下方上园形上柱墩
            ENUM_JXXZD, //矩形下柱墩
            ENUM_YXXZD, //园形下柱墩
            ENUM_LTXXZD, //棱台形 下柱墩
            ENUM_YTXXZD, //圆台形下柱墩
        }
        #endregion

        #region 判断是否是异形柱墩
        /// <summary>
        /// 判断是否是异形柱墩
        /// </summary>
        /// <param name="elem">RevitAPI元素</param>
        /// <returns>true：异形</returns>
        public static bool IsAbnormitySolid(Element elem)
        {
            try
            {
                List<Face> faces = new List<Face>();

                List<Face> topFaceList = FaceUtils.GetTopFaces(elem, true);
                List<Face> bottomFaceList = FaceUtils.GetBottomFaces(elem, true);

                // Any count other than exactly one top and one bottom face returns before the
                // shared fields are set, so they keep what an earlier call stored.
                if (topFaceList.Count != 1 || bottomFaceList.Count != 1)
                {
                    return true;
                }
                
                // The fields are set before the remaining checks, so an irregular result from here
                // on still leaves this element's faces stored.
                m_TopFace = topFaceList[0];
                m_BottomFace = bottomFaceList[0];
                
                faces.Add(m_TopFace);
                faces.Add(m_BottomFace);

                if (!(m_TopFace is PlanarFace) || !(m_BottomFace is PlanarFace))
                {
                    return true;
                }
                // A face that is not a rectangle must have a first loop that forms a circle; any
                // other outline makes the solid irregular.
                foreach (Face bface in faces)
                {
                    //圆台形
                    if (!GeometryUtil.IsRect(bface as PlanarFace))
                    {
                        double dRadius = 0;
                        CurveArray bcurveArray = new CurveArray();
                        CurveLoopIterator iterTB = MultiVersionFunctions.GetLoopsList(bface).First().GetCurveLoopIterator();
                        while (iterTB.MoveNext())
                        {
                            bcurveArray.Append(iterTB.Current);
                        }
                        if (!GeometryUtil.IsCircle(bcurveArray, out dRadius))
                        {
                            return true;
                        }
                    }
                }
                // Both faces must be horizontal: a normal whose Z part is not 1 or -1 within 1e-6
                // marks a sloped face.
                if (faces.OfType<PlanarFace>().Any(face => !MathUtil.IsAlmostEqual(Math.Abs(MultiVersionFunctions.GetPlanceFaceNormal(face).Z), 1, 1e-6)))
                {
                    return true;
                }
                if (GeometryUtil.IsRect(topFaceList[0] as PlanarFace) && !GeometryUtil.IsRect(bottomFaceList[0] as PlanarFace))
                {
                    //上矩形下圆形为异形柱墩
                    return true;
                }
                //都是矩形，或者上圆下矩形 或者都是圆形
                return false;
            }
            catch (Exception)
            {
                // Any exception while reading the geometry counts as irregular.
                return true;
            }
        }
        #endregion

        #region 获取柱墩信息
        /// <summary>
        /// 获取柱墩信息
        /// </summary>
        /// <param name="element"></param>
        /// <param name="bDownColumnBase"></param>
        /// <returns></returns>
        public static ColumnBaseInfo GetColumnBaseInfo(Element element, bool bDownColumnBase)
        {
            int nSectionWidth1 = 0;
            int nSectionWidth2 = 0;
            int nSectionHeight1 = 0;
            int nSectionHeight2 = 0;

            // The height is the Z gap between the first triangulation vertex of each face,
            // converted from feet to millimetres and rounded to the nearest integer; for example,
            // 1.5 feet gives 457.2 and then 457. It is taken before the swap below.
            int nHeight = Convert.ToInt32((m_TopFace.Triangulate().Vertices.First().Z - m_BottomFace.Triangulate().Vertices.First().Z) * 304.8);

            ////根据上下柱墩判断顶面和底面，避免上下相等自动确定上下面不正确
            if (bDownColumnBase)
            {
                // The swap is written to the shared fields, so each call with bDownColumnBase true
                // flips them again and a later GetColumnBaseType sees the swapped pair.
                Face tmp = m_TopFace;
                m_TopFace = m_BottomFace;
                m_BottomFace = tmp;
            }

            // Section 1 describes the stored bottom face and section 2 the stored top face. For a
            // face that is not a rectangle, the first curve of its first loop is read as an arc,
            // and its radius in millimetres fills both width and height; for example, a radius of
            // 1 foot gives 305.
            if (!GeometryUtil.IsRect(m_BottomFace as PlanarFace, out nSectionWidth1, out nSectionHeight1))
            {
                Arc arc = MultiVersionFunctions.GetLoopsList(m_BottomFace).First().First() as Arc;
                if (arc != null)
                {
                    nSectionHeight1 = Convert.ToInt32(arc.Radius * 304.8);
                    nSectionWidth1 = nSectionHeight1;
                }
            }

            if (!GeometryUtil.IsRect(m_TopFace as PlanarFace, out nSectionWidth2, out nSectionHeight2))
            {
                Arc arc = MultiVersionFunctions.GetLoopsList(m_TopFace).First().First() as Arc;
                if (arc != null)
                {
                    nSectionHeight2 = Convert.ToInt32(arc.Radius * 304.8);
                    nSectionWidth2 = nSectionHeight2;
                }
            }
            ColumnBaseInfo info = new ColumnBaseInfo() { SectionWidth1 = nSectionWidth1, SectionWidth2 = nSectionWidth2,
                SectionHeight1 = nSectionHeight1, SectionHeight2 = nSectionHeight2, Height = nHeight};
            return info;
        }
        #endregion

        #region 获取柱墩类型
        /// <summary>
        /// 柱墩类型，GFC协议变更的类型定义
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static int GetColumnBaseType(Element element)
        {
            // ENUM_JXSZD is the default and is also the result for a rectangular top over a
            // non-rectangular bottom of different area, since no branch below matches that case.
            int nRet = (int)ColumnBaseTypeEnum.ENUM_JXSZD;

            // Areas equal within 1e-6 square feet give a straight prism, and a name containing 下柱墩
            // then selects the lower variant.
            if (MathUtil.IsAlmostEqual(m_TopFace.Area, m_BottomFace.Area, 1e-6))
            {
                if (GeometryUtil.IsRect(m_TopFace as PlanarFace))
                {
                    if (element.Name.Contains("下柱墩"))
                    {
                        nRet = (int)ColumnBaseTypeEnum.ENUM_JXXZD; //矩形下柱墩
                    }
                    else
                    {
                        nRet = (int)ColumnBaseTypeEnum.ENUM_JXSZD; //矩形上柱墩
                    }
                }
                else
                {
                    if (element.Name.Contains("下柱墩"))
                    {
                        nRet = (int)ColumnBaseTypeEnum.ENUM_YXXZD;  //圆形下柱墩
                    }
                    else
                    {
                        nRet = (int)ColumnBaseTypeEnum.ENUM_YXSZD; //圆形上柱墩
                    }
                }
            }
            else
            {
                if (GeometryUtil.IsRect(m_TopFace as PlanarFace) && GeometryUtil.IsRect(m_BottomFace as PlanarFace))
                {
                    // For unequal areas the larger face decides the variant; for example, a top of
                    // 1.0 and a bottom of 0.5 square feet, both rectangular, gives ENUM_LTXXZD,
                    // value 7.
                    if (m_TopFace.Area > m_BottomFace.Area)
                    {
                        nRet = (int)ColumnBaseTypeEnum.ENUM_LTXXZD;   //上面积大于下面积，下梭台形柱墩
                    }
                    else
                    {
                        nRet = (int)ColumnBaseTypeEnum.ENUM_LTXSZD;   //上梭台形柱墩
                    }
                }
                else if (!GeometryUtil.IsRect(m_TopFace as PlanarFace) && !GeometryUtil.IsRect(m_BottomFace as PlanarFace))
                {
                    if (m_TopFace.Area > m_BottomFace.Area)
                    {
                        nRet = (int)ColumnBaseTypeEnum.ENUM_YTXXZD;//圆台形下柱墩
                    }
                    else
                    {
                        nRet = (int)ColumnBaseTypeEnum.ENUM_YTXSZD;  //圆台形上柱墩
                    }
                }
                else if (!GeometryUtil.IsRect(m_TopFace as PlanarFace) && GeometryUtil.IsRect(m_BottomFace as PlanarFace))
                {
                    nRet = (int)ColumnBaseTypeEnum.ENUM_XFSYXSZD;   //上圆下方上柱墩
                }
            }
            return nRet;
        }
        #endregion
    }

    /// <summary>
    /// Sizes are in millimetres: SectionWidth1 and SectionHeight1 come from the stored bottom face
    /// and the 2 properties from the stored top face, as they stood when GetColumnBaseInfo ran,
    /// while Height is the top-minus-bottom Z difference.
    /// </summary>
    public class ColumnBaseInfo
    {
        public int SectionWidth1 { get; set; }

        public int SectionWidth2 { get; set; }

        public int SectionHeight1 { get; set; }

        public int SectionHeight2 { get; set; }

        public int Height { get; set; }
    }
    
}
