/*
 * Root of the serializable entity types: each instance gets a new GUID and a version string, and
 * both travel with its type name in a string dictionary that subclasses extend.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GObject
    {
        public GObject()
        {
            // A fresh GUID for every new instance; Deserialize overwrites it with the stored one,
            // so identity survives a round trip.
            this.UniqueId = Guid.NewGuid().ToString();
            this.Version = string.Empty;
        }

        public string Version { get; set; }

        public string UniqueId { get; private set; }

        public virtual Dictionary<string, string> Serialize()
        {
            var result = new Dictionary<string, string>();
            // Deserialize never reads the type name back; readers use it to choose which class to
            // create, as the profile handling in GLineDrawObject and GOpening does.
            result["分析数据结构名"] = this.GetType().Name;
            result["分析数据GUID"] = this.UniqueId;
            result["Version"] = this.Version;
            return result;
        }

        public virtual void Deserialize(Dictionary<string, string> info)
        {
            if (info.ContainsKey("分析数据GUID"))
            {
                this.UniqueId = info["分析数据GUID"];
            }

            if (info.ContainsKey("Version"))
            {
                this.Version = info["Version"];
            }
        }
    }
}
