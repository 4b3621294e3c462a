/*
 * Exports duct components such as terminals, side fittings, plenums and silencers as
 * NGfc2VentilationParts plus a section point shape. GetACType sorts each element into an
 * ACPartsType from its category, name and sub-type. That type picks both the elevation rule in
 * createEntity and the insert-point rule in exportShape. For Air parts the point comes from
 * GetAirPortMovePoint, which uses the connector that touches the parent host. For other parts the
 * elevation adds GetHostOffset from the host duct. Written entities are deduplicated through the
 * static GfcVentilationPartsEdo2ElementMap, which ClearEdoMap empties.
 */
using Revit2GFCModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;

namespace RevitExport.GALMEDEX
{
    class GfcVentilationPartsExporter : GfcHostRelaionPointExporter
    {
        /// <summary>
        /// The integer value of each member is written as the entity's type string, so changing the
        /// numbers changes the exported data.
        /// </summary>
        public enum ACPartsType
        {
            Part = 0,
            Air = 1,
            Side = 2,
            Plenum = 3,   //静压箱
            Silencer = 4 //消声弯头
        }
        #region Override

        public override string NORMERIXType
        {
            get
            {
                return "Duct Component(ACMV)";
            }
        }



        #endregion

        #region Constructor
        public GfcVentilationPartsExporter() : base() { }
        public GfcVentilationPartsExporter(MEPCurveExtend element, int host) : base(element, host) { }
        #endregion

        #region Create Entity
        /// <summary>
        /// Returns null for a null element. Otherwise it builds an unwritten NGfc2VentilationParts
        /// whose class is the sub-type, or the element name when there is none.
        /// </summary>
        protected override NGfc2Entity createEntity(Element element)
        {
            if (element == null)
            {
                return null;
            }
            // The parts type is worked out once and used both for the elevation branch and for the
            // written type field.
            ACPartsType partsType = GetACType(element);

            NGfc2VentilationParts ventilationParts = new NGfc2VentilationParts();
            ventilationParts.setName(RevitWriter.WriteString(element.Name));
            ventilationParts.setOwnerID(element.Id.IntegerValue);

            string strsubType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(strsubType))
            {
                ventilationParts.setClass(RevitWriter.WriteString(strsubType));
            }
            else
            {
                ventilationParts.setClass(RevitWriter.WriteString(element.Name));
            }


            //说明
            ventilationParts.setDescription(RevitWriter.WriteString(""));

            // Air parts take their height from the move point and find their floor at that same
            // height. Other parts find their floor from the parent's Z, then add GetHostOffset to
            // the insert point's height. Heights are in feet and are multiplied by 0.3048 to get
            // metres before the floor's structural elevation is subtracted.
            double dVenPartElev = 0;
            //风口
            if (partsType == ACPartsType.Air)
            {
                //风口族有特殊问题,例如：M_F-风口-设备用散流器,BIM搬移族点
                XYZ movePt = GetAirPortMovePoint(element);

                //风口直接使用搬移点的高度

                NGfc2Floor downThisFoor = NGFCFloorManager.FindFloorObject(movePt.Z * 0.3048);
                // For example, a move point at Z = 10 ft gives 3.048 m; with a floor at 0 m the
                // device elevation is 3.048 m.
                dVenPartElev = movePt.Z * 0.3048 - downThisFoor.getStructuralElevation();
            }
            else
            {
                //查找父structureElevation楼层
                NGfc2Floor downThisFoor = NGFCFloorManager.FindFloorObject(GetParentZ(element) * 0.3048);

                //如果是风侧管件设备类，则应该需要特殊处理,要判断附着的宿主是否是风管
                dVenPartElev = GetInsetPt(element).Z * 0.3048 + GetHostOffset() - downThisFoor.getStructuralElevation();
            }

            // Device elevation and pipe elevation get the same value.
            ventilationParts.setDevElev(RevitWriter.WriteElev(dVenPartElev));

            //管道标高
            ventilationParts.setPipeDevElev(RevitWriter.WriteElev(dVenPartElev));

            ventilationParts.setStander(RevitWriter.WriteString(element.Name));

            string strSysType = RevitPublicFun.OutputPara(element, BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);
            ventilationParts.setSystemType(RevitWriter.WriteString(strSysType));

            // The enum is written as its number in text, e.g. Silencer becomes "4" and Side
            // becomes "2".
            ventilationParts.setType(RevitWriter.WriteString(Convert.ToString((int)partsType)));


            return ventilationParts;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcVentilationPartsEdo2ElementMap.FindEdoElement(entity);
        }
        #endregion

        #region CreateShape

        //IntegerValue == -2008013(风管管件id)
        protected override int exportShape(Element element)
        {
            // Only family instances get a shape; anything else returns -1 in place of a written
            // shape index.
            if (element == null || !(element is FamilyInstance))
            {
                return -1;
            }

            NGfc2SectionPointShape shape = new NGfc2SectionPointShape();
            Autodesk.Revit.DB.LocationPoint p = element.Location as Autodesk.Revit.DB.LocationPoint;
            double dangle = 0;
            // If reading Rotation throws, including when the location is not a LocationPoint and p
            // is null, the exception is swallowed and the angle stays 0.
            try
            {
                dangle = p.Rotation;
            }
            catch
            {

            }
            shape.setAngle(dangle);
            shape.setLocalCoordinate(RevitWriter.GetCoordinate3d());

            //风管设备/端口
            if (GetACType(element) == ACPartsType.Air)
            {

                // Air parts put the shape at the same move point used for their elevation, so
                // shape and height agree.
                XYZ intendedP = GetAirPortMovePoint(element);


                shape.setInsertPt(RevitWriter.WritePoint2d(intendedP));
            }
            else
            {
                // Other parts start from the location point, which the in-place-model branch below
                // may change through the ref argument.
                XYZ inPt = p.Point;

                //In place model族的中心点设置问题，X,Y要使用外接盒为准
                if (IsInPlaceModel(element))
                {
                    // As the existing comment says, in-place models take their X and Y from the
                    // bounding box instead of the family origin.
                    GetInPlaceModelInsertPoint(element, ref inPt);
                }

                shape.setInsertPt(RevitWriter.WritePoint2d(inPt));
            }

            shape.setMirrorFlag(false);

            return RevitWriter.WriteEntity(shape);
        }
        #endregion

        public override void ClearEdoMap()
        {
            GfcVentilationPartsEdo2ElementMap.Clear();
        }

        #region Property

        /// <summary>
        /// Returns 0 unless the parent exists and its host is a Duct. The result is a duct
        /// parameter value divided by 2000, which halves it and scales by 1/1000, multiplied by the
        /// factor GetLineAngleCos returns for the parent's start and end. For example, an offset of
        /// 3000 and a factor of 1 give 1.5.
        /// </summary>
        double GetHostOffset()
        {
            double dHostDuctOffset = 0;
            if (parent == null)
            {
                return dHostDuctOffset;
            }
            if (parent.Host == null)
            {
                return dHostDuctOffset;
            }
            if (!(parent.Host is Duct))
            {
                return dHostDuctOffset;
            }

            Duct currDuct = parent.Host as Duct;

            // The top-elevation value is only checked for presence. When it is missing, the bottom
            // elevation supplies the value.
            Autodesk.Revit.DB.Parameter para = currDuct.get_Parameter(BuiltInParameter.RBS_DUCT_TOP_ELEVATION);
            if (para == null)
            {
                para = currDuct.get_Parameter(BuiltInParameter.RBS_DUCT_BOTTOM_ELEVATION);
                dHostDuctOffset = Convert.ToDouble(RevitPublicFun.OutputPara(para)) / 2000.00;
            }

            // When the offset parameter exists, it overwrites whatever the bottom-elevation step
            // set.
            para = currDuct.get_Parameter(BuiltInParameter.RBS_DUCT_OFFSET_PARAM);
            if (para != null)
            {
                dHostDuctOffset = Convert.ToDouble(RevitPublicFun.OutputPara(para)) / 2000.00;
            }

            //坡度计算
            double dslope = RevitPublicFun.GetLineAngleCos(parent.Start, parent.End);
            // The scaled offset is adjusted by the parent's slope factor before it is added to the
            // insert height.
            return dHostDuctOffset * dslope;
        }

        /// <summary>
        /// Picks the point that represents an air terminal. The starting point is the location
        /// point, or the bounding-box centre when the location is not a point, then the
        /// in-place-model correction is applied. Without a parent that point is returned unchanged.
        /// </summary>
        private XYZ GetAirPortMovePoint(Element element)
        {
            XYZ tmpP = null;
            Autodesk.Revit.DB.Location tmpLoc = element.Location;
            if (tmpLoc is LocationPoint)
            {
                tmpP = (tmpLoc as LocationPoint).Point;
            }
            else
            {
                // The midpoint of the box corners, e.g. Min (0,0,0) and Max (2,4,6) give (1,2,3).
                BoundingBoxXYZ box = element.get_BoundingBox(null);
                tmpP = box.Min + (box.Max - box.Min) / 2;
            }

            if (GfcEntityExporter.IsInPlaceModel(element))
            {
                GfcEntityExporter.GetInPlaceModelInsertPoint(element, ref tmpP);

            }

            if (parent == null)
            {
                return tmpP;
            }

            // For a family instance, the first connected connector whose referenced owner has the
            // same id as the parent's host gives the result, namely that connector's origin. If
            // none match, the point found above is returned.
            if (element is Autodesk.Revit.DB.FamilyInstance)
            {
                foreach (Connector c in (element as Autodesk.Revit.DB.FamilyInstance).MEPModel.ConnectorManager.Connectors)
                {
                    if (c.IsConnected)
                    {
                        foreach (Connector cref in c.AllRefs)
                        {
                            if (cref.Owner.Id.IntegerValue == parent.Host.Id.IntegerValue)
                            {
                                return c.Origin;
                            }
                        }
                    }
                }
            }
            else
            {
                // Elements that are not family instances are projected onto the infinite line
                // through the parent's start and end points, so the point lies on the host's axis.
                Line l = Line.CreateUnbound(parent.Start, parent.End - parent.Start);
                return l.Project(tmpP).XYZPoint;
            }

            return tmpP;
        }
        /// <summary>
        /// Static, so it also works without an exporter instance. Elements in category -2008013
        /// become Side when the name contains "侧" and Air otherwise. Other elements are tested for
        /// "Plenum" before "Silencer", so a name or sub-type containing both words gives Plenum;
        /// when neither word appears they become Part.
        /// </summary>
        public static ACPartsType GetACType(Element element)
        {
            ACPartsType partsType = ACPartsType.Part;
            if (element.Category.Id.IntegerValue == -2008013)
            {
                if (element.Name.Contains("侧"))
                {
                    partsType = ACPartsType.Side;
                }
                else
                {
                    partsType = ACPartsType.Air;
                }
            }
            else
            {
                string tmpSubType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
                // The name and the sub-type are both searched, so either one alone can select the
                // type.
                if (element.Name.Contains("Plenum") || tmpSubType.Contains("Plenum"))
                {
                    partsType = ACPartsType.Plenum;
                }
                else if (element.Name.Contains("Silencer") || tmpSubType.Contains("Silencer"))
                {
                    partsType = ACPartsType.Silencer;
                }
                else
                {
                    partsType = ACPartsType.Part;
                }
            }

            return partsType;
        }
        #endregion
    }

    #region GfcVentilationPartsEdo2ElementMap
    /// <summary>
    /// Parts match on the values of name, class and stander, the same keys used for ventilation
    /// devices.
    /// </summary>
    class GfcVentilationPartsComparer : IEqualityComparer<NGfc2VentilationParts>
    {

        public bool Equals(NGfc2VentilationParts left, NGfc2VentilationParts right)
        {
            if (left.getName() == right.getName() && left.getClass() == right.getClass() && left.getStander() == right.getStander())
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(NGfc2VentilationParts obj)
        {
            // Every key shares one hash bucket, so matching rests only on Equals.
            return -1;
        }
    }

    class GfcVentilationPartsEdo2ElementMap
    {

        static GfcVentilationPartsComparer gfcVentilationPartsComparer = new GfcVentilationPartsComparer();
        /// <summary>
        /// Static dictionary shared by all parts exporters until Clear runs.
        /// </summary>
        static Dictionary<NGfc2VentilationParts, int> dicVentilationParts2Index = new Dictionary<NGfc2VentilationParts, int>(gfcVentilationPartsComparer);

        /// <summary>
        /// Returns -1 for other entity types. An equal part already written returns its stored
        /// index; otherwise the part is written now and its index recorded.
        /// </summary>
        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2VentilationParts))
            {
                return -1;
            }


            NGfc2VentilationParts obj = entity as NGfc2VentilationParts;

            if (dicVentilationParts2Index.ContainsKey(obj))
            {
                return dicVentilationParts2Index[obj];
            }
            else
            {
                int iEntIndex = RevitWriter.WriteEntity(obj);
                dicVentilationParts2Index.Add(obj, iEntIndex);

                return iEntIndex;
            }

        }

        /// <summary>
        /// Called through ClearEdoMap so a new export does not reuse indices from the previous one.
        /// </summary>
        public static void Clear()
        {
            dicVentilationParts2Index.Clear();
        }

    }

    #endregion
}
