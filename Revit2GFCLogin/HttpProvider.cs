/*
 * Turns one HttpRequestParameter into an HttpWebRequest and reads the answer into an
 * HttpResponseParameter. Excute sets the Authorization header, the signup key header and the
 * content type only when they are given. For every method but GET it writes a UTF-8 body built by
 * GetBody. It then reads the status, any signup key the answer returned, and the body as either an
 * image or text. The signup key goes out and comes back under the same header name, so a key read
 * from one answer can be sent with the next request.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace Revit2GFCLogin
{
    /// <summary>
    /// Sends a request with HttpWebRequest. An error status throws its WebException, whose
    /// message (with the status code) callers show or test.
    /// </summary>
    public class HttpProvider : IHttpProvider
    {
        private const string signupKeyHeader = "signup_key";

        public HttpResponseParameter Excute(HttpRequestParameter requestParameter)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestParameter.Url);
            request.Method = requestParameter.Method;
            if (!string.IsNullOrEmpty(requestParameter.HeaderValue))
            {
                request.Headers[HttpRequestHeader.Authorization] = requestParameter.HeaderValue;
            }
            if (!string.IsNullOrEmpty(requestParameter.SignupKey))
            {
                request.Headers[signupKeyHeader] = requestParameter.SignupKey;
            }
            if (!string.IsNullOrEmpty(requestParameter.ContentType))
            {
                request.ContentType = requestParameter.ContentType;
            }
            // Any method other than GET gets a body; when Parameters is null the body is empty and
            // ContentLength is 0.
            if (requestParameter.Method != "GET")
            {
                byte[] data = Encoding.UTF8.GetBytes(GetBody(requestParameter));
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                HttpResponseParameter responseParameter = new HttpResponseParameter();
                responseParameter.StatusCode = response.StatusCode;
                // Null when the answer has no such header.
                responseParameter.SignupKey = response.Headers[signupKeyHeader];
                if (requestParameter.BImage)
                {
                    // The image reads its stream for as long as it lives, so it gets a copy.
                    MemoryStream image = new MemoryStream();
                    stream.CopyTo(image);
                    responseParameter.OImage = Image.FromStream(image);
                }
                else
                {
                    responseParameter.Body = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                }
                return responseParameter;
            }
        }

        /// <summary>The parameters as JSON or as a form, as the content type says.</summary>
        private static string GetBody(HttpRequestParameter requestParameter)
        {
            if (requestParameter.Parameters == null)
            {
                return "";
            }
            // Only this exact string selects JSON; "application/json; charset=utf-8", for example,
            // falls through to form encoding.
            if (requestParameter.ContentType == "application/json")
            {
                return new JavaScriptSerializer().Serialize(requestParameter.Parameters);
            }
            // For example, {a: "x y", b: null} gives "a=x%20y&b=", because a null value is sent as
            // empty.
            return string.Join("&", requestParameter.Parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }
    }
}
