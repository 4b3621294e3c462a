/*
 * Supplies a checker for the ConnectorInfoLost kind, built on the shared RevitData through the
 * ElementChecker base. Its Check method returns null for every element, and null is how the other
 * checkers here report that an element passed.
 */
using Autodesk.Revit.DB.Mechanical;
using Revit2GFCCore;
using Revit2GFCModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

namespace ModelCheck.Checker
{
    internal class ConnectorInfoLostChecker : ElementChecker
    {
        #region Constructors
        public ConnectorInfoLostChecker(RevitData data)
            : base(data)
        {

        }
        #endregion

        #region Override Members
        public override CheckResult Check(Autodesk.Revit.DB.Element element)
        {
           return null;
        }

        public override CheckKind CheckKind
        {
            get { return CheckKind.ConnectorInfoLost; }
        }
        #endregion
    }
}
