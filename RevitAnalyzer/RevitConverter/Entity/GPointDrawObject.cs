/*
 * Draw object placed at a single point, adding an insertion point, mirror flag, insertion-point
 * type and rotation angle to the serialized dictionary.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using System;
using System.Collections.Generic;
namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GPointDrawObject : GDrawObject
    {
        public GPointDrawObject(GCacheObject obj, IList<GeometryObject> geometies) : base(obj, geometies)
        {
            
        }
        public GPointDrawObject() { }
        public XYZ Location { get; set; }

        /// <summary>
        /// Backs Mirrored and defaults to false.
        /// </summary>
        protected bool _mirrored;
        public bool Mirrored
        {
            get { return _mirrored; }
            set { _mirrored = value; }
        }
        /// <summary>
        /// 插入点类型
        /// </summary>
        public LocationType LocationType { get; set; }
        /// <summary>
        /// 旋转角度
        /// </summary>
        public double Angle { get; set; }

        public override Dictionary<string, string> Serialize()
        {
            var result = base.Serialize();
            result["是否镜像"] = this.Mirrored.ToString();
            result["插入点"] = Utility.GeometrySerializer.SerializePoint(this.Location);

            // The enum is stored as its integer value and cast back from an integer in
            // Deserialize.
            result["插入点类型"] = ((int)this.LocationType).ToString();
            result["旋转角度"] = this.Angle.ToString();
            return result;
        }
        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            // All four keys are read with the indexer, so each must exist or a
            // KeyNotFoundException is thrown.
            this.Mirrored = Convert.ToBoolean(info["是否镜像"]);
            this.Location = Utility.GeometrySerializer.DeserializePoint(info["插入点"]);
            this.LocationType = (LocationType)Utility.GSerializer.DeserializeInt(info["插入点类型"]);
            this.Angle = Utility.GSerializer.DeserializDouble(info["旋转角度"]);
        }
    }
}
