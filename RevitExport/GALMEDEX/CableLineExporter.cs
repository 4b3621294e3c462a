/*
 * Reads two groups of electrical line curves and exports each group through its own
 * host-and-children manager. GetCable filters the elements by the two type names and keeps only
 * MEPCurve instances that the floor manager allows, storing them in two sets. AddInDic then builds
 * the shared curve-to-MEPCurveExtend dictionary from both sets. ExportCable splits that dictionary
 * back into the two groups and runs one manager per group, so GetCable must be called first or
 * both groups are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Revit2GFCModel;
using Autodesk.Revit.DB;
namespace RevitExport.GALMEDEX
{
    class CableLineExporter : GQIExporter
    {

        /// <summary>
        /// Curves found under the first type name passed to GetCable; ExportCable uses membership
        /// here to choose the first group.
        /// </summary>
        protected HashSet<MEPCurve> setConduit = new HashSet<MEPCurve>(curveComparer);
        /// <summary>
        /// Curves found under the second type name; ExportCable uses membership here to choose the
        /// second group.
        /// </summary>
        protected HashSet<MEPCurve> setCable = new HashSet<MEPCurve>(curveComparer);
        /// <summary>
        /// Union of both sets, filled by AddInDic; a curve present in both appears once because the
        /// set uses curveComparer.
        /// </summary>
        protected HashSet<MEPCurve> setElectricLine = new HashSet<MEPCurve>(curveComparer);
        /// <summary>
        /// One MEPCurveExtend per curve, keyed through curveComparer and holding the curve's two
        /// location endpoints; ExportCable reads both groups from here.
        /// </summary>
        protected Dictionary<MEPCurve, MEPCurveExtend> dicEletricCurve2Extend = new Dictionary<MEPCurve, MEPCurveExtend>(curveComparer);


        public CableLineExporter(RevitData RevitData)
            : base(RevitData)
        {
        }
        /// <summary>
        /// 获取桥架的数据
        /// </summary>
        /// <param name="strConduit"></param>
        /// <param name="strCable"></param>
        public void GetCable(string strConduit, string strCable)
        {
            // Keeps only elements that NGFCFloorManager.CanExport accepts with false as its second
            // argument; non-MEPCurve elements are dropped in the loop below.
            List<Element> conduits = curData.FilterElementByGLDType(strConduit).Where(e => // 得到电缆桥架
                     NGFCFloorManager.CanExport(e, false)).ToList();
            List<MEPCurve> cond = new List<MEPCurve>();
            foreach (Element e in conduits)
            {
                if (e is MEPCurve)
                {
                    cond.Add(e as MEPCurve);
                    setConduit.Add(e as MEPCurve);
                }
            }

            // Same filter for the second type name; results go to setCable, and a curve matching
            // both names ends up in both sets.
            List<Element> cables = curData.FilterElementByGLDType(strCable).Where(e => // 得到电缆桥架
                    NGFCFloorManager.CanExport(e, false)).ToList();
            cond = new List<MEPCurve>();

            foreach (Element e in cables)
            {
                if (e is MEPCurve)
                {
                    cond.Add(e as MEPCurve);
                    setCable.Add(e as MEPCurve);
                }
            }
            // Runs after both sets are filled so the dictionary covers every collected curve.
            AddInDic();
            return;
        }
        /// <summary>
        /// Adds every curve from both sets to setElectricLine and gives each a MEPCurveExtend built
        /// from its location curve's start and end points.
        /// </summary>
        private void AddInDic()
        {
            foreach (MEPCurve cur in setConduit)
            {
                setElectricLine.Add(cur);
                // The guard stops Dictionary.Add from throwing when the same curve comes back from
                // a repeated GetCable call or from both sets.
                if (!dicEletricCurve2Extend.ContainsKey(cur))
                {
                    // GetEndPoint(0) is the start and GetEndPoint(1) the end of the curve's
                    // location line.
                    Curve curve = (cur.Location as LocationCurve).Curve;
                    dicEletricCurve2Extend.Add(cur, new MEPCurveExtend(cur, curve.GetEndPoint(0),curve.GetEndPoint(1)));
                }
            }
            foreach (MEPCurve cur in setCable)
            {
                setElectricLine.Add(cur);
                if (!dicEletricCurve2Extend.ContainsKey(cur))
                {
                    Curve curve = (cur.Location as LocationCurve).Curve;
                    dicEletricCurve2Extend.Add(cur, new MEPCurveExtend(cur, curve.GetEndPoint(0), curve.GetEndPoint(1)));
                }
            }

        }
        /// <summary>
        /// T1 is the exporter type for the first group and T2 for the second; each must have a
        /// parameterless constructor so the manager can create them.
        /// </summary>
        protected void ExportCable<T1, T2>() where T1 : GfcLineEntityExporter, new()
                                       where T2 : GfcLineEntityExporter, new()
        {
            // Only entries whose curve is in setConduit go into this group.
            Dictionary<MEPCurve, MEPCurveExtend> dicConnectElement = new Dictionary<MEPCurve, MEPCurveExtend>(curveComparer);

            foreach (KeyValuePair<MEPCurve, MEPCurveExtend> val in dicEletricCurve2Extend)
            {
                if (setConduit.Contains(val.Key))
                {
                    dicConnectElement.Add(val.Key, val.Value);
                }
            }
            // The manager receives the group's curve set, its endpoint dictionary and the
            // document, and Run exports that group.
            CableHostAndChildrenManager<T1> host = new CableHostAndChildrenManager<T1>(setConduit, dicConnectElement, m_doc);
            host.Run();

            // Second pass over the same dictionary picks the setCable curves; a curve in both sets
            // is exported in both groups.
            Dictionary<MEPCurve, MEPCurveExtend> dicConnectElement1 = new Dictionary<MEPCurve, MEPCurveExtend>(curveComparer);
            foreach (KeyValuePair<MEPCurve, MEPCurveExtend> val in dicEletricCurve2Extend)
            {
                if (setCable.Contains(val.Key))
                {
                    dicConnectElement1.Add(val.Key, val.Value);
                }
            }
            CableHostAndChildrenManager<T2> host1 = new CableHostAndChildrenManager<T2>(setCable, dicConnectElement1, m_doc);
            host1.Run();
        }
    }
}
