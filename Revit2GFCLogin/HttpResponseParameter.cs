using System.Drawing;
using System.Net;

namespace Revit2GFCLogin
{
    /// <summary>
    /// The answer of the sign-in service: its status and its body as text, or as an image when
    /// the request asked for one, and the signup key that came with a captcha.
    /// </summary>
    public class HttpResponseParameter
    {
        public HttpStatusCode StatusCode { get; set; }
        public string Body { get; set; }
        public Image OImage { get; set; }
        public string SignupKey { get; set; }
    }
}
