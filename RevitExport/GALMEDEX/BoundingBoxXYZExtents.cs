/*
 * Computes the model-space extents of a bounding box by transforming all eight corners of its
 * local box and keeping the per-axis minimum and maximum.
 */
using System;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 包围盒在模型坐标下的范围：盒子八个角点经其Transform变换后的最小、最大点
    /// </summary>
    class BoundingBoxXYZExtents
    {
        public BoundingBoxXYZExtents(BoundingBoxXYZ box)
        {
            foreach (double x in new double[] { box.Min.X, box.Max.X })
            {
                foreach (double y in new double[] { box.Min.Y, box.Max.Y })
                {
                    foreach (double z in new double[] { box.Min.Z, box.Max.Z })
                    {
                        XYZ pt = box.Transform.OfPoint(new XYZ(x, y, z));
                        // All eight corners are needed because under a rotation any mix of Min and
                        // Max coordinates can land farthest out. The first corner seeds both
                        // points, since they start null.
                        MinimumPoint = MinimumPoint == null ? pt : new XYZ(Math.Min(MinimumPoint.X, pt.X), Math.Min(MinimumPoint.Y, pt.Y), Math.Min(MinimumPoint.Z, pt.Z));
                        MaximumPoint = MaximumPoint == null ? pt : new XYZ(Math.Max(MaximumPoint.X, pt.X), Math.Max(MaximumPoint.Y, pt.Y), Math.Max(MaximumPoint.Z, pt.Z));
                    }
                }
            }
        }

        public XYZ MinimumPoint { get; private set; }
        public XYZ MaximumPoint { get; private set; }
    }
}
