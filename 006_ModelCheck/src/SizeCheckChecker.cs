/*
 * Declares the SizeCheck kind, but Check returns null for every element, so no result is ever
 * produced and no RevitData is taken.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Revit2GFCCore;

namespace ModelCheck
{
    class SizeCheckChecker : ElementChecker
    {

		public SizeCheckChecker() //C3检查
		{
        }

        public override CheckResult Check(Element element)
        {
            return null;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.SizeCheck; }
        }
    }
}
