/*
 * Exports fire distribution boxes as NGfc2FireDistribution entities and writes each distinct one
 * only once. FireDistributionExporter.createEntity fills the entity from the family instance's
 * name, sub-type, size parameters and elevation. exportElement passes it to
 * FireDistributionEdo2ElementMap, whose static dictionary keeps the index of each written box
 * until ClearEdoMap clears it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RevitExport.GALMEDEX
{
    class FireDistributionComparer : IEqualityComparer<NGfc2FireDistribution>
    {
        public bool Equals(NGfc2FireDistribution left, NGfc2FireDistribution right)
        {
            // Boxes match on name, class, width, thickness and height. Lay type, system type,
            // owner and elevation are not compared, so matching boxes at other heights share the
            // first written index.
            if (left.getName() == right.getName()
                 && left.getClass() == right.getClass()
                 && left.getCalcWidth() == right.getCalcWidth()
                 && left.getThickness() == right.getThickness()
                 && left.getSelfHeight() == right.getSelfHeight()
                )
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(NGfc2FireDistribution obj)
        {
            // A constant hash, so Equals alone decides whether a box is already stored.
            return -1;
        }
    }

    class FireDistributionEdo2ElementMap
    {
        static FireDistributionComparer fireDistributionComparer = new FireDistributionComparer();

        /// <summary>
        /// Static and shared by all exporter instances until Clear empties it.
        /// </summary>
        static Dictionary<NGfc2FireDistribution, int> dicDistribution2Index = new Dictionary<NGfc2FireDistribution, int>(fireDistributionComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2FireDistribution))
            {
                return -1;
            }

            NGfc2FireDistribution gfcFireDistribution = entity as NGfc2FireDistribution;

            if (dicDistribution2Index.ContainsKey(gfcFireDistribution))
            {
                return dicDistribution2Index[gfcFireDistribution];
            }
            else
            {
                int index = RevitWriter.WriteEntity(gfcFireDistribution);
                dicDistribution2Index.Add(gfcFireDistribution, index);
                return index;
            }
        }

        public static void Clear()
        {
            dicDistribution2Index.Clear();
        }
    }

    class FireDistributionExporter : GfcPointEntityExporter
    {
        public FireDistributionExporter() : base()
        {

        }
        public override string NORMERIXType { get { return "Distribution Box(Fire)"; } }
        protected override NGfc2Entity createEntity(Element element)
        {
            // Only family instances are exported; any other element yields null.
            if (!(element is FamilyInstance))
            {
                return null;
            }

            NGfc2FireDistribution gfcFireDistribution = new NGfc2FireDistribution();

            gfcFireDistribution.setOwnerID(element.Id.IntegerValue);

            gfcFireDistribution.setDescription(RevitWriter.WriteString(""));
            gfcFireDistribution.setName(RevitWriter.WriteString(element.Name));

            string curSubType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(curSubType))
            {
                gfcFireDistribution.setClass(RevitWriter.WriteString(curSubType));
            }
            else
            {
                gfcFireDistribution.setClass(RevitWriter.WriteString(element.Name));
            }

            double width = 0;
            // A missing or non-numeric parameter leaves the value at 0, because TryParse writes 0
            // on failure. Fractional values such as "600.5" are rounded to the nearest integer.
            double.TryParse(RevitPublicFun.GetParameterValueByName(element, "Width"), out width);
            gfcFireDistribution.setCalcWidth((int)Math.Round(width));

            double height = 0;
            // Height and Depth are parsed the same way as Width, and Depth is stored as the
            // thickness.
            double.TryParse(RevitPublicFun.GetParameterValueByName(element, "Height"), out height);
            gfcFireDistribution.setSelfHeight((int)Math.Round(height));

            double thickness = 0;
            double.TryParse(RevitPublicFun.GetParameterValueByName(element, "Depth"), out thickness);
            gfcFireDistribution.setThickness((int)Math.Round(thickness));

            // Lay type and system type are the parts of the element name that FindString gives at
            // positions 2 and 0.
            gfcFireDistribution.setLayType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 2)));

            gfcFireDistribution.setSystemType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 0)));

            double devElev = 0.0;
            // When InsertPt is present, the floor and the height come from it. Otherwise the
            // element's own floor and location point are used. The result is the FeetConvert2Meter
            // height less the floor's structural elevation; for example, 3.2 over a floor at 0
            // gives 3.2.
            if (null != InsertPt)
            {
                NGfc2Floor pFloor = NGFCFloorManager.FindFloorObject(InsertPt.Z * Revit2GFCModel.ProjectSetting.LinearScale / 1000);
                devElev = RevitPublicFun.FeetConvert2Meter(InsertPt.Z) - pFloor.getStructuralElevation();
            }
            else
            {
                NGfc2Floor pFloor = NGFCFloorManager.FindFloorObject(element);
                devElev = RevitPublicFun.FeetConvert2Meter((element.Location as LocationPoint).Point.Z) - pFloor.getStructuralElevation();
            }
            gfcFireDistribution.setDevElev(RevitWriter.WriteElev(devElev));

            return gfcFireDistribution;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return FireDistributionEdo2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            FireDistributionEdo2ElementMap.Clear();
        }
    }
}
