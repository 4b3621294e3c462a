/*
 * A drawing object for a wall defined by a section profile. It stores the profile, an axis offset,
 * a location curve and bottom end points. Serialize and Deserialize use the same fixed keys, and
 * the profile is nested as a JSON string whose class name is stored with it. Deserialize uses that
 * name to recreate the profile type by reflection.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.Utility;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Script.Serialization;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GSectionWall : GDrawObject
    {
        public GSectionWall(GCacheObject cacheObj, IList<GeometryObject> geomeries) : base(cacheObj, geomeries)
        {
            // Maps the source type to its section counterpart: ForceWall becomes
            // Section_ForceWall, BrickWall becomes Section_BrickWall, and anything else becomes
            // None.
            var rtype = cacheObj.ElementType;
            switch (rtype)
            {
                case GElementType.ForceWall:
                    this.ElementType = GElementType.Section_ForceWall;
                    break;

                case GElementType.BrickWall:
                    this.ElementType = GElementType.Section_BrickWall;
                    break;

                default:
                    this.ElementType = GElementType.None;
                    break;
            }
        }

        public GSectionProfile Profile { get; set; }
        public double AxisOffset { get; set; }

        public Curve Location { get; set; }

        public XYZ StartBottomPt { get; set; }

        public XYZ EndBottomPt { get; set; }

        /// <summary>
        /// 截面的宽度，从截面轮廓中获取
        /// </summary>
        public double SectionWidth()
        {
            return this.Profile.SectionWidth();
        }

        /// <summary>
        /// For an arc, gives the unit direction from the centre to the start point. For a line,
        /// gives the direction turned 90 degrees about Z; a line from (0,0) to (2,0) gives (0,1,0).
        /// </summary>
        public XYZ Orientation()
        {
            XYZ normal = null;
            XYZ p1 = this.Location.GetEndPoint(0);
            XYZ p2 = this.Location.GetEndPoint(1);
            if (this.Location is Arc)
            {
                normal = p1 - (this.Location as Arc).Center;
            }
            else if (this.Location is Line)
            {
                XYZ deltaD = (p2 - p1).Normalize();
                normal = Transform.CreateRotation(XYZ.BasisZ, Math.PI / 2).OfVector(deltaD);
            }
            return normal.Normalize();
        }

        public override Dictionary<string, string> Serialize()
        {
            // Works on a copy of the base dictionary and then adds this class's keys.
            Dictionary<string, string> info = new Dictionary<string, string>(base.Serialize());
            
            info["起点底标高"] = GeometrySerializer.SerializePoint(this.StartBottomPt);
            info["终点底标高"] = GeometrySerializer.SerializePoint(this.EndBottomPt);
            info["迹线"] = GeometrySerializer.SerializeCurve(this.Location);

            JavaScriptSerializer json = new JavaScriptSerializer();
            info["截面信息"] = json.Serialize(this.Profile.Serialize());
            info["轴线偏移"] = GSerializer.Serialize(this.AxisOffset);
           
            return info;
        }

        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            this.StartBottomPt = GeometrySerializer.DeserializePoint(info["起点底标高"]);
            this.EndBottomPt = GeometrySerializer.DeserializePoint(info["终点底标高"]);
            this.Location = GeometrySerializer.DeserializeCurve(info["迹线"]);

            JavaScriptSerializer json = new JavaScriptSerializer();
            var ci = json.Deserialize<Dictionary<string, string>>(info["截面信息"]);

            // The class named under the key is created from this assembly in the Entity namespace,
            // matching the name without regard to case. If the key is missing, Profile keeps its
            // previous value. If the type is not found or is not a GSectionProfile, Profile
            // becomes null.
            Assembly ass = Assembly.GetExecutingAssembly();
            if (ci.ContainsKey("分析数据结构名"))
            {
                var name = ci["分析数据结构名"];
                var fullName = string.Format("RevitAnalyzer.RevitConverter.Entity.{0}", name);
                var gps = ass.CreateInstance(
                              fullName, true,
                              BindingFlags.Default,
                              null, null, null, null);
                this.Profile = gps as GSectionProfile;
                if (this.Profile != null)
                {
                    this.Profile.Deserialize(ci);
                }
            }
            // Every key read here must exist, because the dictionary indexer throws on a missing
            // key.
            this.AxisOffset = GSerializer.DeserializDouble(info["轴线偏移"]);
        }
    }
}
