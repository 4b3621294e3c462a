/*
 * An opening placed at a point, with a section profile that is serialized as nested JSON and
 * rebuilt from the type name stored inside it. Both constructors set the Openning element type.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.Script.Serialization;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GOpening : GPointDrawObject
    {
        public GOpening(GCacheObject obj, IList<GeometryObject> geometries) : base(obj, geometries)
        {
            this.ElementType = GElementType.Openning;
        }
        public GOpening()
        {
            this.ElementType = GElementType.Openning;
        }
        /// <summary>
        /// Starts as an empty profile, so a freshly built opening can be serialized without
        /// assigning one.
        /// </summary>
        protected GSectionProfile _profile=new GSectionProfile();
        public GSectionProfile Profile {
            get { return _profile; }
            set { _profile = value; }
        }
        public override Dictionary<string, string> Serialize()
        {
            var result = base.Serialize();
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            result["截面信息"] = jsonSerializer.Serialize(this.Profile.Serialize());
            return result;
        }
        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // The profile key is required here; a missing key makes the indexer throw.
            var dict = jsonSerializer.Deserialize<Dictionary<string, string>>(info["截面信息"]);
            Assembly thisExe = Assembly.GetExecutingAssembly();

            if (dict.ContainsKey("分析数据结构名"))
            {
                var name = dict["分析数据结构名"];

                object profile = SharedDataOperator.createInstance(thisExe, name);
                // The cast gives null when the created object is not a GSectionProfile, leaving
                // _profile null; the check below then skips the deserialization step.
                this._profile = profile as GSectionProfile;
                if (_profile != null)
                {
                    _profile.Deserialize(dict);
                }
            }

        }
    }
}
