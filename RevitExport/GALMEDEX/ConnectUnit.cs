/*
 * Groups the fittings and accessories found at one connector between devices and turns them into a
 * single pipe run. CanCreatePipe decides whether that is possible. GetLength adds up how far each
 * fitting and accessory extends along ConnectCurve's line. CreatePipe passes that length, Positon
 * and ConnectCurve to MEPCurveExtend.CreateByOthers, then sizes the result from the profile of the
 * Node connector.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 连接基本单元,主要是用于连接设备与设备之间
    /// </summary>
    class ConnectUnit
    {
        /// <summary>
        /// Duplicates, as judged by ElementComparer.g_Comparer, are stored once, so each one adds
        /// to GetLength only once.
        /// </summary>
        HashSet<Element> fittings = new HashSet<Element>(ElementComparer.g_Comparer);
        HashSet<Element> accessories = new HashSet<Element>(ElementComparer.g_Comparer);
        HashSet<Element> ohters = new HashSet<Element>(ElementComparer.g_Comparer);

        #region 属性
        public Connector Node { get; set; }
        public XYZ Positon { get; set; }
        public HashSet<Element> Accessories
        {
            get { return accessories; }
        }

        public HashSet<Element> Fittings
        {
            get { return fittings; }
        }
        public HashSet<Element> Others { get; set; }
        public MEPCurve ConnectCurve { get; set; }
       
        #endregion 

        public bool CanCreatePipe()
        {
            // Accessories alone are not enough: a unit needs at least one fitting and a connecting
            // curve.
            if(fittings.Count < 1 || ConnectCurve==null)
            {
                return false;
            }
            return true;
        }
        public double GetLength()
        {
            if(!CanCreatePipe())
            {
                return 0;
            }
            // Each element adds its extent along the curve's line direction. For example, fittings
            // of 0.3 and 0.2 and an accessory of 0.5 give 1.0, in whatever units
            // GetLengthByDirection returns.
            Line ln = (ConnectCurve.Location as LocationCurve).Curve as Line;
            double dblLength = 0;
            foreach (Element ele in fittings)
            {
                dblLength += RevitGeometryUtil.GeometryUtil.GetLengthByDirection(ele, ln.Direction);
            }

            foreach(Element ele in accessories)
            {
                dblLength += RevitGeometryUtil.GeometryUtil.GetLengthByDirection(ele, ln.Direction);
            }

            return dblLength;
        }
         
        public MEPCurveExtend CreatePipe(ref XYZ endPt)
        {
            if(!CanCreatePipe())
            {
                return null;
            }
            double dblLength = GetLength();
          
            // endPt is passed by reference, so whatever CreateByOthers writes into it reaches the
            // caller of CreatePipe.
            MEPCurveExtend result = MEPCurveExtend.CreateByOthers(Positon, ConnectCurve, dblLength, ref endPt);
            if(Node.Shape==ConnectorProfileType.Round)
            {
                // DN is the connector diameter (twice its radius) times LinearScale, and
                // Convert.ToInt32 rounds it to the nearest integer, with ties going to even. A
                // profile that is neither round nor rectangular leaves DN, Height and Width unset.
                result.DN = Convert.ToInt32(Node.Radius*Revit2GFCModel.ProjectSetting.LinearScale*2);
            }
            else if(Node.Shape==ConnectorProfileType.Rectangular)
            {
                // Like the round case, height and width are converted from feet to millimetres.
                result.Height = Convert.ToInt32(Node.Height*Revit2GFCModel.ProjectSetting.LinearScale);
                result.Width = Convert.ToInt32(Node.Width*Revit2GFCModel.ProjectSetting.LinearScale);
            }
           
            return result;
        }
    }
}
