/*
 * Represents a pile cap as a point-drawn object made of a list of units, each a GPileCapUnit
 * subclass, plus a point kept in maxPoint. Serialize turns each unit's map into its own JSON
 * string and stores the list of those strings as one JSON array. Deserialize reverses this,
 * creating each unit from the type name it recorded under the 分析数据结构名 key and letting that unit
 * read its own fields.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.Utility;
using RevitGeometryUtil;
using System.Reflection;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GPileCap : GPointDrawObject
    {
        private List<GPileCapUnit> _units;
        public GPileCap(GCacheObject obj, IList<GeometryObject> geometies)
            : base(obj, geometies)
        {
            // The element type is fixed to a normal pile cap whatever the cached type is.
            this.ElementType = GElementType.Normal_PileCap;           
        }
        public List<GPileCapUnit> Units
        {
            get { return _units; }
            set { _units = value; }
        }
        public XYZ maxPoint
        {
            get;
            set;
        }
        public override Dictionary<string, string> Serialize()
        {
            Dictionary<string, string> dic = base.Serialize();          
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            IList<string> listUnits = new List<string>();

            foreach (GPileCapUnit unit in this._units)
            {
                // Each unit is encoded twice: its map becomes a JSON string here, and the whole
                // list of strings is encoded again below.
                listUnits.Add(serializer.Serialize(unit.Serialize()));
            }
            dic["截面信息"] = serializer.Serialize(listUnits);
            dic["顶面顶标高"] = GeometrySerializer.SerializePoint(this.maxPoint);
            return dic;
        }

        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            if (info.ContainsKey("顶面顶标高"))
            {
                maxPoint = GeometrySerializer.DeserializePoint(info["顶面顶标高"]);
            }
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // The "截面信息" key is required here, and a missing key throws KeyNotFoundException.
            IList<string> infoUnits = serializer.Deserialize<IList<string>>(info["截面信息"]);
            // Units read here are appended to the existing list, which is created only when none
            // exists.
            if (this._units == null)
            {
                this._units = new List<GPileCapUnit>();
            }
            foreach (var strUnit in infoUnits)
            {
                Dictionary<string, string> infoUnit = serializer.Deserialize<Dictionary<string, string>>(strUnit);
                // createInstance is given the executing assembly and the recorded name; an entry
                // without that key, or whose created object is not a GPileCapUnit, is skipped.
                Assembly assembly = Assembly.GetExecutingAssembly();
                if (infoUnit.ContainsKey("分析数据结构名"))
                {
                    string strUnitType = infoUnit["分析数据结构名"];
                    object objUnit = SharedDataOperator.createInstance(assembly, strUnitType);
                    GPileCapUnit unit = objUnit as GPileCapUnit;
                    if (unit != null)
                    {
                        unit.Deserialize(infoUnit);
                        this._units.Add(unit);
                    }

                }
            }
        }
    }
}
