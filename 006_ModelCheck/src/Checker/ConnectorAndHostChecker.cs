/*
 * Flags an element whose GLD type is in the attachment name list when no MEP curve is found joined
 * to it. Check resolves the type from the shared RevitData. It then gathers neighbours first
 * through connectors and then through body intersection into the same sets. It builds a
 * manual-repair result only if the curve set stays empty.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Revit2GFCCore;
using Revit2GFCModel;
using System;
using System.Collections.Generic;

namespace ModelCheck.Checker
{
    /// <summary>
    /// 管件是否开口已连接
    /// </summary>
    class ConnectorAndHostChecker : ElementChecker
    {
        public ConnectorAndHostChecker(RevitData data) : base(data) { }

        /// <summary>
        /// 检查管件是否开口已连接
        /// </summary>
        /// <param name="element">需要检查的图元</param>
        /// <returns>没有连接到主体时返回检查结果,否则返回null</returns>
        public override CheckResult Check(Element element)
        {
            CheckResult checkres = null;
            var gldType = RevitController.GetGLDType(element, curData);
            if (string.IsNullOrEmpty(gldType))
            {
                return null;
            }

            // The match ignores case; any type not in the list is skipped by returning null.
            if (!EdoCommonOperation.AttachmentNames.Exists(e => string.Compare(e, gldType, StringComparison.OrdinalIgnoreCase) == 0))
            {
                return null;
            }

            // All three sets use ElementComparer, so an element found both by connector and by
            // intersection is held once.
            var connectedMEPCurves = new HashSet<MEPCurve>(ElementComparer.Comparer);
            var connctedVerticalPipe = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            var connectedPipeUnit = new HashSet<FamilyInstance>(ElementComparer.Comparer);
            EdoCommonOperation.GetConnectedEdoByConnector(curData, element, ref connectedMEPCurves, ref connctedVerticalPipe, ref connectedPipeUnit);

            //除通过Connector外,再通过交集的方式来查询主体,因为在导DWG文件的环节会将一个管件分为两段来导,但是被导出的文件中却认为这两段是一个管件
            //因此只通过Connector查询检查器会发生误判的问题
            EdoCommonOperation.GetConnectedEdoByBodyIntersect(curData, element, ref connectedMEPCurves, ref connectedPipeUnit);
            // Only MEP curves count as a host; an element joined just to vertical pipes or pipe
            // units still yields a result.
            if (connectedMEPCurves.Count <= 0)
            {
                // The result needs manual repair, is marked not perfect and points at this element
                // by its integer id.
                checkres = new CheckResult
                {
                    GLDType = gldType,
                    State = RepairState.Manual,
                    Perfect = false,
                    CurElement = element.Id.IntegerValue,
                    CheckKind = CheckKind,
                    Content = CheckKindUtil.ToString(CheckKind)
                };
                checkres.Descript = ErrInfo(checkres, "无主体");
            }
            return checkres;
        }

        public override CheckKind CheckKind
        {
            get
            {
                return CheckKind.ConnectorAndHost;
            }
        }
    }
}
