/*
 * Declares one method that maps an HttpRequestParameter to an HttpResponseParameter.
 */
using System.Web.Script.Serialization;

namespace Revit2GFCLogin
{
	public interface IHttpProvider
	{
		HttpResponseParameter Excute(HttpRequestParameter requestParameter);
	}
}
