/*
 * Exports plumbing accessories and fittings, as the class summary says, as NGfc2WaterOtherEnts
 * tied to a floor and to a host. createEntity reads diameter, length, material and pipe-type
 * values from parameters and the name, and sets a height relative to the floor found from the
 * parent's Z. exportEdo writes the entity itself, then links it to that floor with an aggregate
 * relation and to hostIndex with an attach relation. exportShape writes a section point shape at
 * the inherited insert point.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System;
using Element = Autodesk.Revit.DB.Element;

namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 给排水的附属设备与辅件
    /// </summary>
    class GfcWaterOtherEntsExporter : GfcHostRelaionPointExporter
    {
        public override string NORMERIXType
        {
            get { return "Others(PS)"; }
        }

        public GfcWaterOtherEntsExporter()
            : base()
        {
        }

        public GfcWaterOtherEntsExporter(MEPCurveExtend element, int host)
            : base(element, host)
        {
        }

        #region 覆盖父类的实现
        /// <summary>
        /// This override writes the entity directly and does not check
        /// GfcWaterOtherEntsEdo2ElementMap, so each call writes a new entity.
        /// </summary>
        protected override int exportEdo(Element element, NGfc2Entity entity)
        {
            if (element == null) return -1;

            // The parent's Z is converted from feet to metres (×0.3048) to find the floor; the
            // false argument is passed through to FindFloor as given.
            int floorID = NGFCFloorManager.FindFloor(GetParentZ(element) * 0.3048, false);

            var id = RevitWriter.WriteEntity(entity);

            // The aggregate relation puts the new entity under the floor found above.
            var aggr = new NGfc2RelAggregates();
            aggr.setRelatingObject(floorID);
            aggr.addRelatedObjects(id);
            RevitWriter.WriteEntity(aggr);

            // The attach relation ties the same entity to the host index the exporter was built
            // with.
            NGfc2RelAttach relAttach = new NGfc2RelAttach();
            relAttach.setRelatingObject(hostIndex);
            relAttach.addRelatedObjects(id);
            RevitWriter.WriteEntity(relAttach);

            // The index is kept in edoIndex as well as being returned.
            edoIndex = id;

            return id;
        }

        /// <summary>
        /// Returns -1 for a null element. Otherwise the shape uses the LocationPoint rotation when
        /// there is one, and 0 when there is not or when reading it throws.
        /// </summary>
        protected override int exportShape(Element element)
        {
            if (element == null) return -1;

            var sectionPoint = new NGfc2SectionPointShape();

            double angle = 0.0;
            var location = element.Location;
            if (location is LocationPoint)
            {
                try { angle = ((location as LocationPoint).Rotation); }
                catch { }
            }
            var insertPt = GetInsetPt(element);
            sectionPoint.setAngle(angle);
            sectionPoint.setLocalCoordinate(RevitWriter.GetCoordinate3d());
            sectionPoint.setInsertPt(RevitWriter.WritePoint2d(insertPt));
            sectionPoint.setMirrorFlag(false);
            return RevitWriter.WriteEntity(sectionPoint);
        }

        /// <summary>
        /// Returns null for a null element; otherwise it builds the entity without writing it, and
        /// uses the element name as the system type.
        /// </summary>
        protected override NGfc2Entity createEntity(Element element)
        {
            if (element == null) return null;

            var entity = new NGfc2WaterOtherEnts();

            entity.setName(RevitWriter.WriteString(element.Name));
            entity.setDescription(RevitWriter.WriteString(""));
            entity.setOwnerID(element.Id.IntegerValue);
            entity.setSystemType(RevitWriter.WriteString(element.Name));

            // The diameter is looked up under the first non-empty parameter in this order:
            // "Nominal Diameter", "DN", "Outside Diameter", then "Inside Diameter".
            string strvalue = RevitPublicFun.GetParameterValueByName(element, "Nominal Diameter");
            if (string.IsNullOrEmpty(strvalue))
            {
                strvalue = RevitPublicFun.GetParameterValueByName(element, "DN");
                if (string.IsNullOrEmpty(strvalue))
                {
                    strvalue = RevitPublicFun.GetParameterValueByName(element, "Outside Diameter");
                    if (string.IsNullOrEmpty(strvalue))
                    {
                        strvalue = RevitPublicFun.GetParameterValueByName(element, "Inside Diameter");
                    }
                }
            }
            // If every lookup is empty, the text becomes "0", so the parse below gives a diameter
            // of 0.
            if (strvalue.Equals(""))
                strvalue = Convert.ToString(0d);


            double dblValue = 0;
            // Text that does not parse as a number, such as a value with units, also gives a
            // diameter of 0.
            if (double.TryParse(strvalue, out dblValue))
            {
                entity.setDiameter(dblValue);
            }
            else
            {
                entity.setDiameter(0);
            }

            // The material and, when there is no sub-type, the pipe type are both taken from the
            // element name through FindString, using index 1 and index 0 respectively.
            entity.setMaterial(RevitWriter.WriteString(FindString(element.Name, 1)));
            string length = RevitPublicFun.GetParameterValueByName(element, "Length");
            if (length == "")
            {
                length = "0";
            }
            int val = 0;
            // int.TryParse rejects decimals, so a length such as "12.5" gives 0, as does an empty
            // value.
            int.TryParse(length, out val);

            entity.setPipeLen(val);

            // A sub-type from the current export data takes priority over the value taken from the
            // name.
            string strType = GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(strType))
            {
                entity.setPipeType(RevitWriter.WriteString(strType));
            }
            else
            {
                entity.setPipeType(RevitWriter.WriteString(FindString(element.Name, 0)));
            }

            NGfc2Floor eFloor = NGFCFloorManager.FindFloorObject(GetParentZ(element) * 0.3048,false);
            // The insert height is scaled by LinearScale and divided by 1000, then the structural
            // elevation of the floor found from the parent's Z is subtracted.
            double elev = (((GetInsetPt(element).Z * Revit2GFCModel.ProjectSetting.LinearScale) / 1000) - eFloor.getStructuralElevation());

            entity.setDevElev(RevitWriter.WriteElev(elev));
            return entity;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcWaterOtherEntsEdo2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            GfcWaterOtherEntsEdo2ElementMap.Clear();
        }
        #endregion
    }
}
