/*
 * Reports devices with no attached pipe. Elements whose NORMERIX type is in
 * EdoCommonOperation.DeviceNames, matched ignoring case, have their connector-linked MEP curves,
 * fittings and family instances gathered. An empty curve set yields a manual-repair CheckResult,
 * and any other element gets null.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelCheck.Checker
{
    internal class ConnectorNotLinkChecker : ElementChecker
    {
        #region Constructors
        public ConnectorNotLinkChecker(RevitData data)
            : base(data)
        {

        }
        #endregion

        #region Override Members
        public override CheckResult Check(Autodesk.Revit.DB.Element element)
        {
            CheckResult result = null;
            string normerixType = RevitController.GetNORMERIXType(element, curData);
            if (string.IsNullOrEmpty(normerixType))
            {
                return result;
            }

            bool res = EdoCommonOperation.DeviceNames.Exists(e => { return 0 == string.Compare(e, normerixType, StringComparison.OrdinalIgnoreCase); });
            if (!res)
            {
                return result;
            }
            HashSet<MEPCurve> pipes = new HashSet<MEPCurve>(ElementComparer.Comparer);
            HashSet<FamilyInstance> fittings = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            HashSet<FamilyInstance> symbol = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            // Only connector links are gathered here, with no body-intersection pass as in
            // ConnectorLostChecker, so a curve that merely touches the device does not count.
            EdoCommonOperation.GetConnectedEdoByConnector(curData, element, ref pipes, ref fittings, ref symbol);
            if (pipes.Count <= 0)
            {
                // Only the curve count decides the finding. Descript pairs the result with the
                // text 连接点没有连接管线, saying the connection point has no pipe.
                result = new CheckResult();
                result.NORMERIXType = normerixType;
                result.State = RepairState.Manual;
                result.Perfect = false;
                result.CurElement = element.Id.IntegerValue;
                result.CheckKind = CheckKind;
                result.Content = CheckKindUtil.ToString(CheckKind);
                result.Descript = ErrInfo(result, "连接点没有连接管线");
            }

            return result;
        }
        public override CheckKind CheckKind
        {
            get { return CheckKind.ConnectorNotLink; }
        }
        #endregion
    }
}
