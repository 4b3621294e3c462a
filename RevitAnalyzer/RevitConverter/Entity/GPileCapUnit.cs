/*
 * Defines the pieces a pile cap is built from. GPileCapUnit adds nothing to GObject and serves as
 * the common type. GSectionPileCapUnit describes a piece by a section profile, a height and a
 * bottom, and GParametricPileCapUnit describes it by a GPileCapParams object and a bottom. Nested
 * objects are stored as JSON strings of their own maps and rebuilt from the type name they
 * recorded.
 */
using System.Collections.Generic;
using RevitGeometryUtil;
using Autodesk.Revit.DB;
using RevitAnalyzer.Utility;
using System.Reflection;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// Empty common type; GPileCap keeps a list of it and recreates the subclasses by name.
    /// </summary>
    public class GPileCapUnit:GObject
    {

    }

    public class GSectionPileCapUnit : GPileCapUnit
    {
        public GSectionProfile Profile { get; set; }
        public double Height { get; set; }
        public double Bottom { get; set; }

        public override Dictionary<string, string> Serialize()
        {
            Dictionary<string, string> serializeData = base.Serialize();
            serializeData["高度"] = Height.ToString();        
            serializeData["Bottom"] = Bottom.ToString();
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // The profile map is nested as a JSON string, which Deserialize decodes and hands to a
            // profile created from its recorded type name.
            serializeData["截面信息"] = serializer.Serialize(Profile.Serialize());
            return serializeData;
        }

        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            Dictionary<string, string> infoProfiles = serializer.Deserialize<Dictionary<string, string>>(info["截面信息"]);
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Without a type name in the profile map, Profile keeps its current value; if the
            // created object is not a GSectionProfile, the as cast sets Profile to null and
            // nothing is read into it.
            if (infoProfiles.ContainsKey("分析数据结构名"))
            {
                string strSectionType = infoProfiles["分析数据结构名"];
                object objSection = SharedDataOperator.createInstance(assembly, strSectionType);
                Profile = objSection as GSectionProfile;
                if (Profile != null)
                {
                    Profile.Deserialize(infoProfiles);
                }
            }
            // The height and bottom keys are required; a missing one throws KeyNotFoundException.
            Height = GSerializer.DeserializDouble(info["高度"]);           
            Bottom = GSerializer.DeserializDouble(info["Bottom"]);

        }
    }
    public class GParametricPileCapUnit : GPileCapUnit
    {
        public GPileCapParams Parameter { get; set; }
        public double Bottom { get; set; }

        public override Dictionary<string, string> Serialize()
        {
            Dictionary<string, string> serializeData = base.Serialize();
           
            // The Parameter key is written only when a parameter set exists.
            if (Parameter != null)
            {
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                serializeData["Parameter"] = serializer.Serialize(Parameter.Serialize());
            }     
            serializeData["Bottom"] = Bottom.ToString();
            return serializeData;
        }

        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            // Deserialize treats a missing Parameter key as an empty parameter set, so a unit
            // written with a null Parameter is read back without one.
            Dictionary<string, string> infoParamster = info.ContainsKey("Parameter") ? serializer.Deserialize<Dictionary<string, string>>(info["Parameter"]) : new Dictionary<string, string>();
            Assembly assembly = Assembly.GetExecutingAssembly();
            // This follows the profile pattern: the created object is cast to GPileCapParams, and
            // a null result leaves Parameter null.
            if (infoParamster.ContainsKey("分析数据结构名"))
            {
                string strParmsType = infoParamster["分析数据结构名"];
                object objParams = SharedDataOperator.createInstance(assembly, strParmsType);
                Parameter = objParams as GPileCapParams;
                if (Parameter != null)
                {
                    Parameter.Deserialize(infoParamster);
                }
            }          
            // Bottom is required even when Parameter is absent.
            Bottom = GSerializer.DeserializDouble(info["Bottom"]);

        } 
    }
}
