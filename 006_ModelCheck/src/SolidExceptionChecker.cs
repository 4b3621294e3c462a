/*
 * Declares the SolidException kind, but Check returns null for every element, so this checker
 * never reports a result and is built without RevitData.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ModelCheck
{
    /// <summary>
    /// B14检查:实体异常检测
    /// </summary>
    class SolidExceptionChecker : ElementChecker
    {
		public SolidExceptionChecker() //B14检查
		{
		}

        public override CheckResult Check(Element element)
        {
            return null;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.SolidException; }
        }
    }
}
