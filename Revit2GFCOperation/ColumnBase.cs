/*
 * Classifies a column-base element by its top and bottom faces and measures its sections and
 * height. IsAbnormitySolid must run first: it stores the element's single top face and single
 * bottom face in static fields, which GetColumnBaseInfo and GetColumnBaseType then read. Those two
 * methods therefore act on whichever element was checked last, and their results are only
 * meaningful after the check returned false. GetColumnBaseInfo swaps the stored faces when
 * bDownColumnBase is set, and the swap remains in effect for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using RevitGeometryUtil;
using GLDRevitAPI;

namespace Revit2GFCOperation
{
    /// <summary>
    /// Sizes are whole numbers scaled by MathUtil.LinearScale. The values ending in 1 come from the
    /// stored bottom face and those ending in 2 from the stored top face, after any swap.
    /// </summary>
    public class ColumnBaseInfo
    {
        public int SectionWidth1 { get; set; }
        public int SectionWidth2 { get; set; }
        public int SectionHeight1 { get; set; }
        public int SectionHeight2 { get; set; }
        public int Height { get; set; }

    }

    public class ColumnBaseOperation
    {
        /// <summary>
        /// GetColumnBaseType casts these values to int, so their declaration order fixes the
        /// returned codes, 0 to 8.
        /// </summary>
        public enum ColumnBaseTypeEnum
        {
            ENUM_JXSZD,
            ENUM_YXSZD,
            ENUM_LTXSZD,
            ENUM_YTXSZD,
            ENUM_XFSYXSZD,
            ENUM_JXXZD,
            ENUM_YXXZD,
            ENUM_LTXXZD,
            ENUM_YTXXZD
        };

        /// <summary>
        /// These static faces are shared by every caller. They hold the faces from the last
        /// IsAbnormitySolid call that got past its face-count check.
        /// </summary>
        private static Face m_TopFace;
        private static Face m_BottomFace;
        /// <summary>
        /// Returns true for a shape it cannot classify. That covers more or fewer than one top or
        /// bottom face, a non-planar face, a face that is neither a rectangle nor a circle, a face
        /// that is not horizontal, a rectangular top over a non-rectangular bottom, and any
        /// exception.
        /// </summary>
        public static bool IsAbnormitySolid(Element elem)
        {
            try 
            {
                List<Face> faces = new List<Face>();

                List<Face> tmpTopFaces = FaceUtils.GetTopFaces(elem, true);
                List<Face> tmpBottomFaces = FaceUtils.GetBottomFaces(elem, true);

                if (tmpTopFaces.Count != 1 || tmpBottomFaces.Count != 1)
                {
                    return true;
                }

                // The fields are set before the shape checks, so they are overwritten even when
                // the method later returns true.
                m_TopFace = tmpTopFaces[0];
                m_BottomFace = tmpBottomFaces[0];

                faces.Add(m_TopFace);
                faces.Add(m_BottomFace);

                if (!(m_TopFace is PlanarFace) || !(m_BottomFace is PlanarFace))
                {
                    return true;
                }

                // A face that is not a rectangle passes only if its first loop forms a circle.
                foreach (Face face in faces)
                {
                    if (!GeometryUtil.IsRect(face as PlanarFace))
                    {
                        double radius = 0.0;
                        CurveArray curveArray = new CurveArray();
                        foreach (Curve c in MultiVersionFunctions.GetLoopsList(face).First())
                        {
                            curveArray.Append(c);
                        }

                        if (!GeometryUtil.IsCircle(curveArray, ref radius))
                        {
                            return true;
                        }
                    }
                }

                // A face passes only if the Z component of its normal has magnitude 1 within
                // 1e-06, meaning it is level whichever way it faces.
                if (faces.OfType<PlanarFace>().Any(face => !MathUtil.IsAlmostEqual(
                    Math.Abs(MultiVersionFunctions.GetPlanceFaceNormal(face).Z), 1.0, 1e-06)))
                {
                    return true;
                }

                if (GeometryUtil.IsRect(tmpTopFaces[0] as PlanarFace) && !GeometryUtil.IsRect(tmpBottomFaces[0] as PlanarFace))
                {
                    return true;
                }

                return false;
            } 
            catch(System.Exception)
            {
                // Any failure while reading the geometry is reported as irregular, never passed on
                // to the caller.
                return true;
            }
        }

        public static ColumnBaseInfo GetColumnBaseInfo(Element element, bool bDownColumnBase)
        {
            int sectionWidth1 = 0, sectionWidth2 = 0, sectionHeight1 = 0, sectionHeight2 = 0;

            // The height is taken before any swap, from the first triangulation vertex of each
            // face, so it is always the original top minus the original bottom. Convert.ToInt32
            // rounds halves to the nearest even number.
            int height = Convert.ToInt32((m_TopFace.Triangulate().Vertices.First().Z -
                                          m_BottomFace.Triangulate().Vertices.First().Z) * MathUtil.LinearScale);

            // This swap changes the shared fields, so later calls to GetColumnBaseType also see
            // the swapped faces.
            if (bDownColumnBase)
            {
                Face temp = m_TopFace;
                m_TopFace = m_BottomFace;
                m_BottomFace = temp;
            }

            // When the face is not a rectangle, the first curve of its first loop is read as an
            // Arc, and its scaled radius is used for both width and height. If that curve is not
            // an Arc, both values stay 0.
            if (!GeometryUtil.IsRect(m_BottomFace as PlanarFace, ref sectionWidth1, ref sectionHeight1))
            {
                Arc arc = MultiVersionFunctions.GetLoopsList(m_BottomFace).First().First() as Arc;
                if (arc != null)
                {
                    sectionHeight1 = Convert.ToInt32(arc.Radius * MathUtil.LinearScale);
                    sectionWidth1 = sectionHeight1;
                }
            }

            if (!GeometryUtil.IsRect(m_TopFace as PlanarFace, ref sectionWidth2, ref sectionHeight2))
            {
                Arc arc = MultiVersionFunctions.GetLoopsList(m_TopFace).First().First() as Arc;
                if (arc != null)
                {
                    sectionHeight2 = Convert.ToInt32(arc.Radius * MathUtil.LinearScale);
                    sectionWidth2 = sectionHeight2;
                }
            }

            ColumnBaseInfo baseInfo = new ColumnBaseInfo()
            {
                SectionHeight1 = sectionHeight1,
                SectionHeight2 = sectionHeight2,
                SectionWidth1 = sectionWidth1,
                SectionWidth2 = sectionWidth2,
                Height = height
            };
            return baseInfo;
        }

        public static int GetColumnBaseType(Element element)
        {
            var columnbaseType = (int)ColumnBaseTypeEnum.ENUM_JXSZD;
            // Faces of equal area (within 1e-06) are typed only by whether the top is a rectangle,
            // and by whether the element name contains "下柱墩".
            if (MathUtil.IsAlmostEqual(m_TopFace.Area, m_BottomFace.Area, 1e-06))
            {
                if (GeometryUtil.IsRect(m_TopFace as PlanarFace))
                {
                    if (element.Name.Contains("下柱墩"))
                    {
                        columnbaseType = (int)ColumnBaseTypeEnum.ENUM_JXXZD;
                    }
                    else
                    {
                        columnbaseType = (int)ColumnBaseTypeEnum.ENUM_JXSZD;
                    }
                    
                }
                else
                {
                    if (element.Name.Contains("下柱墩"))
                    {
                        columnbaseType = (int)ColumnBaseTypeEnum.ENUM_YXXZD;
                    }
                    else
                    {
                        columnbaseType = (int)ColumnBaseTypeEnum.ENUM_YXSZD;
                    }
                }
            }
            else if (GeometryUtil.IsRect(m_TopFace as PlanarFace) && GeometryUtil.IsRect(m_BottomFace as PlanarFace))
            {
                if (m_TopFace.Area > m_BottomFace.Area)
                {
                    columnbaseType = (int)ColumnBaseTypeEnum.ENUM_LTXXZD;
                }
                else
                {
                    columnbaseType = (int)ColumnBaseTypeEnum.ENUM_LTXSZD;
                }
            }
            else if (!GeometryUtil.IsRect(m_TopFace as PlanarFace) && !GeometryUtil.IsRect(m_BottomFace as PlanarFace))
            {
                if (m_TopFace.Area > m_BottomFace.Area)
                {
                    columnbaseType = (int)ColumnBaseTypeEnum.ENUM_YTXXZD;
                }
                else
                {
                    columnbaseType = (int)ColumnBaseTypeEnum.ENUM_YTXSZD;
                }
            }
            else if (!GeometryUtil.IsRect(m_TopFace as PlanarFace) && GeometryUtil.IsRect(m_BottomFace as PlanarFace))
            {
                columnbaseType = (int)ColumnBaseTypeEnum.ENUM_XFSYXSZD;
            }
            
            return columnbaseType;
        }
    }
}
