/*
 * Declares the SumpAndFoundation kind, but Check returns null for every element, so this checker
 * never reports a result and is built without RevitData.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ModelCheck
{
    /// <summary>
    /// C6检查:集水坑基础检测
    /// </summary>
    class SumpAndFoundationChecker : ElementChecker
    {
		public SumpAndFoundationChecker() //C6检查
		{
		}

        public override CheckResult Check(Element element)
        {
            return null;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.SumpAndFoundation; }
        }
    }
}
