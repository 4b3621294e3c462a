/*
 * Describes an extruded solid as a list of profile CurveLoops, a direction and a distance, and
 * builds the Revit Solid from them with GeometryCreationUtilities.CreateExtrusionGeometry.
 * ApplyTransform moves the profile and reorients the direction so the solid can be rebuilt in
 * another coordinate system. Serialize and DeSerialize convert the three values to and from a JSON
 * array of three strings in the order loops, direction, thickness. Each instance owns its own
 * JavaScriptSerializer, created in the constructor.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.Utility;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// 挤出Solid
    /// </summary>
    public class GExtrusionSolidCreation : IGSolidCreation
    {
        /// <summary>
        /// 顶部拉伸方向
        /// </summary>
        public XYZ ExtendDirect { get; set; }

        /// <summary>
        /// 顶部拉伸的厚度
        /// </summary>
        public double ExtendThickness { get; set; }

        /// <summary>
        /// 需要被拉伸的曲线面
        /// </summary>
        public IList<CurveLoop> CurveLoops { get; set; }

        private JavaScriptSerializer _json;
        /// <summary>
        /// 挤出Solid构造函数
        /// </summary>
        public GExtrusionSolidCreation()
        {
            _json = new JavaScriptSerializer();
        }

        /// <summary>
        /// 按照指定变换矩阵进行平移、缩放、旋转等变换
        /// </summary>
        /// <param name="mat">变换矩阵</param>
        public void ApplyTransform(Transform mat)
        {
            do
            {
                if (null != CurveLoops)
                {
                    // The loops are replaced by the transformed copies returned from
                    // CurveUtils.TransformLoops.
                    CurveLoops = CurveUtils.TransformLoops(CurveLoops, mat);
                }

                if (null != ExtendDirect)
                {
                    // OfVector ignores the translation part of the transform, so a pure
                    // translation leaves the direction unchanged while rotation and scaling still
                    // apply.
                    ExtendDirect = mat.OfVector(ExtendDirect);
                }
            } while (false);
        }

        /// <summary>
        /// 创建Solid
        /// </summary>
        /// <returns>Solid对象</returns>
        public Solid CreateSolid()
        {
            // Any exception raised while building the geometry is swallowed and null is returned,
            // so callers must check the result before using it.
            try
            {
                return GeometryCreationUtilities.CreateExtrusionGeometry(CurveLoops, ExtendDirect, ExtendThickness);
            }
            catch (Exception)
            {
                ;
            }

            return null;
        }

        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns>字符串</returns>
        public string Serialize()
        {
            string subLoops = GeometrySerializer.SerializeCurveLoopList(CurveLoops);
            if (string.IsNullOrEmpty(subLoops))
            {
                return string.Empty;
            }

            // The direction vector is stored through the point serializer as a plain XYZ.
            string extendDirect = GeometrySerializer.SerializePoint(ExtendDirect);
            if (string.IsNullOrEmpty(extendDirect))
            {
                return string.Empty;
            }

            string extendThickness = ExtendThickness.ToString();
            if (string.IsNullOrEmpty(extendThickness))
            {
                return string.Empty;
            }

            List<string> subElemList = new List<string>
            {
                subLoops,
                extendDirect,
                extendThickness,
            };

            return _json.Serialize(subElemList);
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="desc">输入字符串</param>
        /// <returns>字符串</returns>
        public bool DeSerialize(string desc)
        {
            if (string.IsNullOrEmpty(desc))
            {
                return false;
            }

            List<string> solidList = _json.Deserialize<List<string>>(desc);
            // Only a list of exactly three entries is read; any other count, or a thickness that
            // does not parse, returns false.
            if (null != solidList && solidList.Count == 3)
            {
                // Properties are assigned as they are read, so a failure on a later entry leaves
                // the earlier ones already replaced.
                CurveLoops = GeometrySerializer.DeserializeCurveLoopList(solidList[0]);
                if (null == CurveLoops)
                {
                    return false;
                }

                ExtendDirect = GeometrySerializer.DeserializePoint(solidList[1]);
                if (null == ExtendDirect)
                {
                    return false;
                }

                double thickness = 0;
                if (double.TryParse(solidList[2], out thickness))
                {
                    ExtendThickness = thickness;
                    return true;
                }
            }

            return false;
        }
    }
}
