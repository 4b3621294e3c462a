using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Revit2GFCLogin
{
    public class HttpUtil
    {
        /// <summary>
        /// The value of a top-level member of the JSON body the service answered with, or null
        /// when the body has no such member.
        /// </summary>
        public static string GetParameterByBody(string name, string body)
        {
            Dictionary<string, object> values = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(body);
            object value;
            if (values == null || !values.TryGetValue(name, out value) || value == null)
            {
                return null;
            }
            return value.ToString();
        }
    }
}
