/*
 * Extends the monitor snapshot for walls with two values: the compound layers, stored as JSON
 * text, and an interior flag taken from the wall type's function parameter. Both values are
 * written and read by overriding the base serialization.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCOperation;
using System.Web.Script.Serialization;
using System;
using RevitAnalyzer.RevitConverter.Converter;
using RevitAnalyzer.CommonEntity;

namespace RevitAnalyzer.RevitMonitor.Entity
{
    internal class GMonitorWall:GMonitorObject
    {
        #region 属性

        public string Layers { get; set; }
        public bool Interior { get; set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// The base constructor runs first. If the element is not a Wall, Layers stays null and
        /// Interior stays false.
        /// </summary>
        public GMonitorWall(GCacheObject obj):base(obj)
        {
            if(obj.RvtEle is Wall)
            {
                Wall wall = obj.RvtEle as Wall;
                var layers =GWallConverterHelper.GetCompoundLayers(wall);
                var javaScriptSerializer = new JavaScriptSerializer();
                // The layers are stored as one JSON string so that GMonitorWallProcessor can
                // compare them as text.
                Layers = javaScriptSerializer.Serialize(layers);
                // A function value of 0 or 5 sets Interior to false, and any other value sets it
                // to true.
                int funcType = wall.WallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();

                //添加外墙属性。
                if (funcType == 0 || funcType == 5)
                {
                    Interior = false;
                }else
                {
                    Interior = true;
                }
               
            }
        }

        public GMonitorWall()
        {
        }
        #endregion


        #region 方法
        public override Dictionary<string, string> Serialize()
        {
            var info = base.Serialize();
            info["结构层"] = Layers;
            info["内外部标记"] = Convert.ToString(Interior);
            return info;
        }

        /// <summary>
        /// Unlike the base, this reads both keys directly, so a dictionary without them throws
        /// KeyNotFoundException.
        /// </summary>
        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            Layers = info["结构层"];
            Interior = Convert.ToBoolean(info["内外部标记"]);
        }
        #endregion
    }
}
