/*
 * Defines parameter sets for parametric pile caps. GPileCapParams holds an id and a bottom value,
 * and GPileCapConeType2Params adds six dimensions: A, B, H, A1, B1 and H1. Each level writes its
 * own values into the map returned by the level below. ToString of the derived type renders the
 * six dimensions as one semicolon-separated string.
 */
using System;
using System.Collections.Generic;
using RevitGeometryUtil;
using Autodesk.Revit.DB;
using RevitAnalyzer.Utility;

namespace RevitAnalyzer.RevitConverter.Entity
{
    public class GPileCapParams : GObject
    {
        public int Id { get; set; }
        public double Bottom { get; set; }

        public override string ToString()
        {
            return base.ToString();
        }

        public override Dictionary<string, string> Serialize()
        {
            Dictionary<string, string> serializeData = base.Serialize();

            serializeData["Id"] = Id.ToString();
            serializeData["Bottom"] = Bottom.ToString();
            return serializeData;
        }

        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            // Both keys are read through the indexer, so a map without Id or Bottom throws
            // KeyNotFoundException.
            Id = GSerializer.DeserializeInt(info["Id"]);
            Bottom = GSerializer.DeserializDouble(info["Bottom"]);
        }
    }
    public class GPileCapConeType2Params : GPileCapParams
    {

        public double A { get; set; }
        public double B { get; set; }
        public double H { get; set; }
        public double A1 { get; set; }
        public double B1 { get; set; }
        public double H1 { get; set; }


        public override string ToString()
        {
            // Values are listed in the order B, A, B1, A1, H1, H rather than the declaration
            // order; each is converted to millimetres by UnitConverter.CovertFromAPI and rounded
            // with Math.Round, which rounds halves to even, so 12.5 gives 12.
            return string.Format("{0};{1};{2};{3};{4};{5}", (Math.Round(UnitConverter.CovertFromAPI(B, DisplayUnitType.DUT_MILLIMETERS))).ToString(), (Math.Round(UnitConverter.CovertFromAPI(A, DisplayUnitType.DUT_MILLIMETERS))).ToString(), (Math.Round(UnitConverter.CovertFromAPI(B1, DisplayUnitType.DUT_MILLIMETERS))).ToString(), (Math.Round(UnitConverter.CovertFromAPI(A1, DisplayUnitType.DUT_MILLIMETERS))).ToString(), (Math.Round(UnitConverter.CovertFromAPI(H1, DisplayUnitType.DUT_MILLIMETERS))).ToString(), (Math.Round(UnitConverter.CovertFromAPI(H, DisplayUnitType.DUT_MILLIMETERS))).ToString());
        }
        public override Dictionary<string, string> Serialize()
        {
            // The base call already stores Id and Bottom, so the map holds these two, the six
            // dimensions and whatever GObject writes.
            Dictionary<string, string> serializeData = base.Serialize();

            serializeData["A"] = A.ToString();
            serializeData["B"] = B.ToString();
            serializeData["H"] = H.ToString();
            serializeData["A1"] = A1.ToString();
            serializeData["B1"] = B1.ToString();
            serializeData["H1"] = H1.ToString();

            return serializeData;
        }

        public override void Deserialize(Dictionary<string, string> info)
        {
            base.Deserialize(info);
            Id = GSerializer.DeserializeInt(info["Id"]);
            // All six dimension keys are required; a missing one throws KeyNotFoundException.
            A = GSerializer.DeserializDouble(info["A"]);
            B = GSerializer.DeserializDouble(info["B"]);
            H = GSerializer.DeserializDouble(info["H"]);

            A1 = GSerializer.DeserializDouble(info["A1"]);
            B1 = GSerializer.DeserializDouble(info["B1"]);
            H1 = GSerializer.DeserializDouble(info["H1"]);

        }
    }
}
