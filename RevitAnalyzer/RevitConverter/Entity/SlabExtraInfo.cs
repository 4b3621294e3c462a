/*
 * Extra slab data: a thickness and an optional top arc. It compares two instances with tolerance,
 * moves the arc by a transform, and round-trips both values as a two-item JSON string list.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.Utility;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class SlabExtraInfo
    {
        private double _thickness;
        private Arc _topArc;
        public SlabExtraInfo()
        {

        }
        public double Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                _thickness = value;
            }
        }
        public Arc TopArc
        {
            get
            {
                return _topArc;
            }
            set
            {
                _topArc = value;
            }
        }

        /// <summary>
        /// Arcs match when their radii are equal and their normals are parallel. If their centres
        /// differ, the line joining the centres must also be parallel to the normals, so the arcs
        /// share an axis. Start and end angles are not compared.
        /// </summary>
        protected virtual bool IsArcSimilar(Arc curArc,Arc compareArc){
            if(!curArc.Radius.IsAlmostEqual(compareArc.Radius)){
                return false;
            }
            //如果两个圆角的圆心相等，则比较其圆弧法向量即可
            if(curArc.Center.IsAlmostEqualTo(compareArc.Center)){
                if(GeometryUtil.IsVecParallel(curArc.Normal,compareArc.Normal)){
                    return true;
                }
            }else{
                //如果两个圆角的圆心不相等，则两个Arc的圆法向量都应该和圆心的连线平行
                XYZ centerLine=compareArc.Center-curArc.Center;
                if(GeometryUtil.IsVecParallel(curArc.Normal,compareArc.Normal) &&
                    GeometryUtil.IsVecParallel(curArc.Normal,centerLine)){
                    return true;
                }
            }
            return false;
        }

        public virtual void ApplyTransform(Transform mat)
        {
            if (null != _topArc)
            {
                // Replaces the arc with a transformed copy and leaves Thickness unchanged.
                _topArc = _topArc.CreateTransformed(mat) as Arc;
            }
        }
        public virtual bool IsEqual(SlabExtraInfo compareInfo)
        {
            // Thickness is compared first. Two missing arcs count as similar; the arc test is
            // only run when both arcs exist.
            if (this.Thickness.IsAlmostEqual(compareInfo.Thickness) &&
                (null == _topArc ? null == compareInfo.TopArc : null != compareInfo.TopArc && IsArcSimilar(_topArc,compareInfo.TopArc)))
            {
                return true;
            }
            return false;
        }
        public virtual string Serialize()
        {
            // Both ToString here and TryParse in DeSerialize use the current culture, so a round
            // trip needs the same culture.
            string strThickness = Thickness.ToString();
            string strArc = GeometrySerializer.SerializeCurve(TopArc);
            
            // When the arc serializes to an empty string, the whole result is empty and the
            // thickness is not written.
            if (String.IsNullOrEmpty(strArc))
            {
                return String.Empty;
            }
            
            return _json.Serialize(new List<string> { strThickness, strArc });
        }
        public virtual bool DeSerialize(string desc)
        {
            if (string.IsNullOrEmpty(desc))
            {
                return false;
            }
            var strList = _json.Deserialize<List<string>>(desc);
            // Both parts must be present. Thickness is set before the arc is parsed, so a bad arc
            // string still updates Thickness and leaves TopArc null.
            if (null != strList && strList.Count == 2)
            {
                double thickness = 0;
                if (double.TryParse(strList[0], out thickness))
                {
                    Thickness = thickness;
                }
                else
                {
                    return false;
                }

                TopArc = GeometrySerializer.DeserializeCurve(strList[1]) as Arc;
                if (null == TopArc)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each instance has its own serializer, which both Serialize and DeSerialize use.
        /// </summary>
        protected JavaScriptSerializer _json=new JavaScriptSerializer();
    }
}
