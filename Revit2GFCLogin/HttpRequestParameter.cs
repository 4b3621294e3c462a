using System.Collections.Generic;

namespace Revit2GFCLogin
{
    /// <summary>
    /// One request to the sign-in service. HeaderValue is the Authorization header; Parameters
    /// make the body; BImage asks for the answer as an image; SignupKey goes back to the service
    /// with the captcha it belongs to.
    /// </summary>
    public class HttpRequestParameter
    {
        public string Url { get; set; }
        public string Method { get; set; }
        public string HeaderValue { get; set; }
        public string ContentType { get; set; }
        public Dictionary<string, string> Parameters { get; set; }
        public bool BImage { get; set; }
        public string SignupKey { get; set; }
    }
}
