/*
 * Works out how a Revit family instance ties into the exported pipe and duct curves, and where its
 * insertion point should sit. CollectEquipmentShip calls SearchInfo, which builds one ConnectUnit
 * per connector that has a readable origin. SearchInfo uses SearchConnectLine to walk through
 * fittings until it reaches a curve from the allowed set, and units that reach no curve are
 * dropped. Handle then picks a case from the unit count and the direction of the first connected
 * curve. It writes stretched curve copies into dicExtendArgu, adds new short pipes to setExtend
 * and sets equipELement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace RevitExport.GALMEDEX
{
    class   EquipConnect
    {
        public static MEPCurveComparer curveComparer = new MEPCurveComparer();
        /// <summary>
        /// The equality rule for setPos in Handle, so positions it treats as equal are counted only
        /// once in the average.
        /// </summary>
        public static XYZComparer    xyzComparer = new XYZComparer();

        /// <summary>
        /// Always returns true, so results come back only through the ref arguments. Connectors
        /// that reached no curve in setMEPCurvesArgu are filtered out before Handle runs.
        /// </summary>
        public static bool CollectEquipmentShip(FamilyInstance ins, HashSet<MEPCurve> setMEPCurvesArgu, ref Dictionary<MEPCurve, MEPCurveExtend> dicExtendArgu, ref EquipmentExtend equipELement, ref HashSet<MEPCurveExtend> setExtend)
        {
            IList<ConnectUnit> listConnectUnit = new List<ConnectUnit>();
            SearchInfo(ins, setMEPCurvesArgu, ref listConnectUnit);
            listConnectUnit = (from e in listConnectUnit where e.ConnectCurve != null select e).ToList();

            Handle(ins, listConnectUnit, ref dicExtendArgu, ref equipELement, ref setExtend);

            return true;
        }

        /// <summary>
        /// Units are added in connector order. A unit is added even when its search finds no curve,
        /// so callers must filter on ConnectCurve afterwards.
        /// </summary>
        public static void SearchInfo(FamilyInstance ins, HashSet<MEPCurve> setMEPCurvesArgu, ref IList<ConnectUnit> units)
        {
            if (ins.MEPModel != null && ins.MEPModel.ConnectorManager !=null)
            {
                foreach (Connector conn in ins.MEPModel.ConnectorManager.Connectors)
                {
                    ConnectUnit unit = new ConnectUnit();
                    // Reading Origin can throw for some connectors. Those connectors, and any with
                    // a null origin, are skipped and get no unit.
                    try
                    {
                        if( null == conn.Origin)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                        continue;
                    }
                    unit.Node = conn;
                    unit.Positon = conn.Origin;

                    SearchConnectLine(conn, setMEPCurvesArgu, ref unit);
                    units.Add(unit);
                }
            }
        }

        /// <summary>
        /// Returns true for an empty list. Each curve's location is cast to a line and checked
        /// against direction, with 5.0 passed through as the tolerance argument. The first mismatch
        /// ends the loop with false.
        /// </summary>
        public static bool IsParallel(XYZ direction, IList<MEPCurve> curves)
        {
            foreach (MEPCurve curve in curves)
            {
                if (!RevitPublicFun.IsParallel(direction, (curve.Location as LocationCurve).Curve as Line, 5.0))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false when no unit has a curve or when a parallel case handles the instance.
        /// Returns true for the single-unit case and the fallback average. equipELement is assigned
        /// on every path.
        /// </summary>
        public static bool Handle(FamilyInstance ins, IList<ConnectUnit> units,
  ref Dictionary<MEPCurve, MEPCurveExtend> dicExtendArgu, ref EquipmentExtend equipELement, ref HashSet<MEPCurveExtend> setExtend)
        {
            // Filters again because Handle is public and may receive units without a curve. curves
            // is built in the same order, so curves[0] belongs to units[0].
            units = (from e in units where e.ConnectCurve != null select e).ToList();

            IList<MEPCurve> curves = new List<MEPCurve>();
            foreach (ConnectUnit unit in units)
            {
                curves.Add(unit.ConnectCurve);
            }
            if (units.Count < 1)
            {
                equipELement = new EquipmentExtend(ins);
                return false;
            }
            

            // center is the location point, or the bounding-box midpoint for instances without
            // one. Only its Z is used, as the height of the averaged point in the isHorizontal
            // case.
            XYZ center = null;
            if (ins.Location is LocationPoint)
            {
                center = (ins.Location as LocationPoint).Point;
            }
            else
            {
                BoundingBoxXYZ box = ins.get_BoundingBox(null);
                center = box.Min + (box.Max - box.Min)/2;
            }

            if (units.Count == 1)
            {
                XYZ InsPt = null;
                ConnectUnit unit = units[0];
                // With a single connection there is no averaging. The insertion point is the InsPt
                // filled by CreatePipe, or else the connector position itself.
                if (unit.CanCreatePipe())
                {
                    MEPCurveExtend ele = unit.CreatePipe(ref InsPt);
                    setExtend.Add(ele);
                }
                else 
                {
                    InsPt = units[0].Positon;
                }
                equipELement = new EquipmentExtend(ins, InsPt);
                return true;
            }

            Line line = (curves[0].Location as LocationCurve).Curve as Line;

            XYZ direction = line.Direction;
            XYZ point0 = line.GetEndPoint(0);
            XYZ point1 = line.GetEndPoint(1);

            // isHeight is set when the first curve's ends share Z within 0.001, and isHorizontal
            // when they share X and Y. A first curve matching neither, or connected curves not
            // parallel to it, falls through to the isOther average.
            bool isHeight = Math.Abs(point0.Z - point1.Z) < 0.001;
            bool isHorizontal = Math.Abs(point0.X - point1.X) < 0.001 && Math.Abs(point0.Y - point1.Y) < 0.001;
            bool isOther = true;

            if (isHeight || isHorizontal)
            {
                if (IsParallel(direction, curves))
                {
                    // Duplicate positions collapse here, so two connectors at one spot weigh once
                    // in the average.
                    HashSet<XYZ> setPos = new HashSet<XYZ>(xyzComparer);
                    foreach (ConnectUnit unit in units)
                    {
                        setPos.Add(unit.Positon);
                    }

                    if (isHeight)
                    {
                        double sumX = 0;
                        double sumY = 0;
                        double sumZ = 0;
                        foreach (XYZ xyz in setPos)
                        {
                            sumX = sumX + xyz.X;
                            sumY = sumY + xyz.Y;
                            sumZ = sumZ + xyz.Z;
                        }
                        // enPoint is the mean of the distinct positions, and setPos is non-empty
                        // because at least two units reach this point. For example, positions
                        // (0,0,3) and (2,0,3) give (1,0,3).
                        XYZ enPoint = new XYZ(sumX / setPos.Count, sumY / setPos.Count, sumZ / setPos.Count);

                        foreach (ConnectUnit unit in units)
                        {
                            bool isConnect = false;

                            XYZ projectPoint = null;

                            Line curLine = (unit.ConnectCurve.Location as LocationCurve).Curve as Line;
                            // The curve can be extended only when CalProjectPoint returns false.
                            // The call fills projectPoint, from which CalMinDistance2End gives
                            // dis.
                            if (!GeometryUtil.CalProjectPoint(enPoint, curLine, ref projectPoint))
                            {
                                double dis = GeometryUtil.CalMinDistance2End(projectPoint, curLine);
                                // Both branches subtract the 50 / LinearScale margin, and a pipe
                                // that will be created also takes off its own length. For example,
                                // dis 3 with a margin of 0.5 and GetLength 1 gives distance 1.5,
                                // so the curve is extended; with GetLength 2.6 the result is -0.1
                                // and nothing is extended.
                                if (dis > 50 / Revit2GFCModel.ProjectSetting.LinearScale)
                                {
                                    double distance = 0;
                                    if (unit.CanCreatePipe())
                                    {
                                        distance = dis - 50 / Revit2GFCModel.ProjectSetting.LinearScale - unit.GetLength();
                                    }
                                    else
                                    {
                                        distance = dis - 50 / Revit2GFCModel.ProjectSetting.LinearScale;
                                    }
                                    if (distance > 0)
                                    {
                                        isConnect = true;

                                        XYZ InsPt = null;
                                        // ExtendLine builds the stretched line and returns the new
                                        // end through InsPt. CreateByOthers then uses that point
                                        // to place the short pipe of length GetLength.
                                        Line newLine = GeometryUtil.ExtendLine(projectPoint, distance, curLine, ref InsPt);

                                        MEPCurveExtend ele = new MEPCurveExtend(unit.ConnectCurve, newLine.GetEndPoint(0), newLine.GetEndPoint(1));
                                        // An existing entry for the same curve is replaced, so
                                        // when several units reach one curve, the last one
                                        // processed wins.
                                        if (dicExtendArgu.ContainsKey(unit.ConnectCurve))
                                        {
                                            dicExtendArgu[unit.ConnectCurve] = ele;
                                        }
                                        else
                                        {
                                            dicExtendArgu.Add(unit.ConnectCurve, ele);
                                        }
                                        if (unit.CanCreatePipe())
                                        {
                                            XYZ PipeInsPt = null;
                                            MEPCurveExtend temp = MEPCurveExtend.CreateByOthers(InsPt, unit.ConnectCurve, newLine, unit.GetLength(), ref PipeInsPt);
                                            if (unit.Node.Shape == ConnectorProfileType.Round)
                                            {
                                                // Convert.ToInt32 rounds to the nearest integer with
                                                // ties to even. A scaled diameter of 60.96 becomes
                                                // 61, and 62.5 becomes 62.
                                                temp.DN = System.Convert.ToInt32(unit.Node.Radius * Revit2GFCModel.ProjectSetting.LinearScale * 2);
                                            }
                                            else if (unit.Node.Shape == ConnectorProfileType.Rectangular)
                                            {
                                                // Height and Width are converted from feet to mm,
                                                // like the diameter.
                                                temp.Height = System.Convert.ToInt32(unit.Node.Height * Revit2GFCModel.ProjectSetting.LinearScale);
                                                temp.Width = System.Convert.ToInt32(unit.Node.Width * Revit2GFCModel.ProjectSetting.LinearScale);
                                            }
                                            setExtend.Add(temp);
                                        }
                                    }
                                }
                            }

                            // A unit whose curve was not extended still gets its own short pipe
                            // when CanCreatePipe allows. Its curve is left as it is.
                            if (!isConnect)
                            {
                                XYZ InsPt = null;
                                if (unit.CanCreatePipe())
                                {
                                    MEPCurveExtend ele = unit.CreatePipe(ref InsPt);
                                    setExtend.Add(ele);
                                }
                            }
                        }

                        // The instance is placed at enPoint, the averaged distinct connector
                        // position.
                        if (setPos.Count > 0)
                        {
                            equipELement = new EquipmentExtend(ins, enPoint); ;
                        }
                        else
                        {
                            equipELement = new EquipmentExtend(ins);
                        }
                    }
                    else if (isHorizontal)
                    {
                        double sumX = 0;
                        double sumY = 0;
                        foreach (XYZ xyz in setPos)
                        {
                            sumX = sumX + xyz.X;
                            sumY = sumY + xyz.Y;
                        }
                        // Unlike the isHeight case, Z comes from the instance center rather than
                        // from the connectors. X and Y are averaged over the distinct positions.
                        XYZ enPoint = new XYZ(sumX / setPos.Count, sumY / setPos.Count, center.Z);

                        foreach (ConnectUnit unit in units)
                        {
                            bool isConnect = false;

                            XYZ projectPoint = null;

                            Line curLine = (unit.ConnectCurve.Location as LocationCurve).Curve as Line;
                            if (!GeometryUtil.CalProjectPoint(enPoint, curLine, ref projectPoint))
                            {
                                double dis = GeometryUtil.CalMinDistance2End(projectPoint, curLine);
                                // No 50 / LinearScale margin is taken here, only the pipe length
                                // when a pipe will be created. For example, dis 3 with GetLength 1
                                // extends by 2, while dis 0.8 with GetLength 1 leaves the curve
                                // alone.
                                if (unit.CanCreatePipe())
                                {
                                    dis = dis - unit.GetLength();
                                }
                                if (dis > 0)
                                {
                                    isConnect = true;

                                    Line newLine = null;
                                    XYZ InsPt = null;

                                    // dis already had the pipe length removed when CanCreatePipe
                                    // is true. The extension then applies this reduced value.
                                    newLine = GeometryUtil.ExtendLine(projectPoint, dis, curLine, ref InsPt);

                                    MEPCurveExtend ele = new MEPCurveExtend(unit.ConnectCurve, newLine.GetEndPoint(0), newLine.GetEndPoint(1));
                                    if (dicExtendArgu.ContainsKey(unit.ConnectCurve))
                                    {
                                        dicExtendArgu[unit.ConnectCurve] = ele;
                                    }
                                    else
                                    {
                                        dicExtendArgu.Add(unit.ConnectCurve, ele);
                                    }
                                    if (unit.CanCreatePipe())
                                    {
                                        XYZ PipeInsPt = null;
                                        // Sized as in the isHeight case. A round connector sets DN
                                        // from twice its radius, a rectangular one sets Height and
                                        // Width, and other shapes leave the pipe unsized.
                                        MEPCurveExtend temp = MEPCurveExtend.CreateByOthers(InsPt, unit.ConnectCurve, newLine, unit.GetLength(), ref PipeInsPt);
                                        if (unit.Node.Shape == ConnectorProfileType.Round)
                                        {
                                            temp.DN = System.Convert.ToInt32(unit.Node.Radius * Revit2GFCModel.ProjectSetting.LinearScale * 2);
                                        }
                                        else if (unit.Node.Shape == ConnectorProfileType.Rectangular)
                                        {
                                            temp.Height = System.Convert.ToInt32(unit.Node.Height * Revit2GFCModel.ProjectSetting.LinearScale);
                                            temp.Width = System.Convert.ToInt32(unit.Node.Width * Revit2GFCModel.ProjectSetting.LinearScale);
                                        }
                                        setExtend.Add(temp);
                                    }
                                }
                            }

                            if (!isConnect)
                            {
                                if (unit.CanCreatePipe())
                                {
                                    XYZ InsPt = null;
                                    MEPCurveExtend ele = unit.CreatePipe(ref InsPt);

                                    setExtend.Add(ele);
                                }
                            }
                        }
                        if (units.Count > 0)
                        {
                            equipELement = new EquipmentExtend(ins, enPoint); ;
                        }
                        else
                        {
                            equipELement = new EquipmentExtend(ins);
                        }
                    }
                    // Marks the instance as handled, so the fallback below is skipped and Handle
                    // returns false.
                    isOther = false;
                }
            }

            // Fallback for sloped or non-parallel connections: the plain mean of all unit
            // positions, duplicates included, so two units at one spot count twice. No curve is
            // extended and no pipe is created.
            if (isOther)
            {
                double sumX = 0;
                double sumY = 0;
                double sumZ = 0;
                foreach (ConnectUnit unit in units)
                {
                    sumX = sumX + unit.Positon.X;
                    sumY = sumY + unit.Positon.Y;
                    sumZ = sumZ + unit.Positon.Z;
                }
                XYZ enPoint = new XYZ(sumX / units.Count, sumY / units.Count, sumZ / units.Count);
                equipELement = new EquipmentExtend(ins, enPoint); ;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Searches depth-first from con through AllRefs. Each matching curve overwrites
        /// unit.ConnectCurve, so the last one found wins. Owners that are neither curves nor
        /// systems are recorded in unit.Fittings when they have a bounding box.
        /// </summary>
        public static void SearchConnectLine(Connector con, HashSet<MEPCurve> setMepCurvesArgu, ref ConnectUnit unit)
        {
            foreach (Connector item in con.AllRefs)
            {
                if (item.ConnectorManager == null)
                    continue;

                Element ele = item.ConnectorManager.Owner;
                if (item.ConnectorManager.Owner is MEPCurve)
                {
                    // Reference connectors are not taken as links, and curves outside
                    // setMepCurvesArgu are ignored.
                    if (item.ConnectorType != ConnectorType.Reference)
                    {
                        if (setMepCurvesArgu.Contains(item.ConnectorManager.Owner as MEPCurve))
                        {
                            unit.ConnectCurve = ele as MEPCurve;
                        }
                    }
                }
                else if (item.ConnectorManager.Owner is MEPSystem)
                {

                }
                else//fitting
                {
                    if (item.ConnectorManager.Owner.get_BoundingBox(null) != null)
                    {
                        unit.Fittings.Add(item.ConnectorManager.Owner);
                    }
                    
                    // The search walks through only those owners that ConnectorContainer.IsFitting
                    // accepts. Other owners may still be recorded above, but the search on that
                    // branch ends there.
                    if (!ConnectorContainer.IsFitting(item.ConnectorManager.Owner))
                    {
                        continue;
                    }
                    foreach (Connector fering in item.ConnectorManager.Connectors)
                    {
                        if (item.ConnectorType != ConnectorType.Reference)
                        {
                            // The fitting's connector at item's own origin is skipped, so the
                            // search does not step back to where it came from.
                            if (!fering.Origin.IsAlmostEqualTo(item.Origin))
                            {
                                SearchConnectLine(fering, setMepCurvesArgu, ref unit);
                            }
                        }
                        
                    }
                }
            }
        }

    }
}
