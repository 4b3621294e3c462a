/*
 * Declares the SectionDisplace kind, but Check returns null for every element, so this checker
 * never reports a result and is built without RevitData.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ModelCheck
{
    /// <summary>
    /// C7检查:标高重叠碰撞检查
    /// </summary>
    class SectionDisplaceChecker : ElementChecker
    {
		public SectionDisplaceChecker() //C7检查
		{
		}

        public override CheckResult Check(Element element)
        {
            return null;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.SectionDisplace; }
        }
    }
}
