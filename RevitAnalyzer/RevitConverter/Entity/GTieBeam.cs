/*
 * Tie-beam entity on the line-drawing base. The cache-object constructor marks it as a normal tie
 * beam only for the TieBeam cached type, and otherwise as None. Convert lets it take its line
 * geometry from another line object, and serialization is left to the base.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.Utility;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Entity
{
	/// <summary>
	/// 承台梁
	/// </summary>
	public class GTieBeam : GLineDrawObject
	{
		public GTieBeam(GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
		{
			var type = cacheObj.ElementType;
			if (type == GElementType.TieBeam)
			{
				ElementType = GElementType.Normal_TieBeam;
			}
			else
			{
				ElementType = GElementType.None;
			}
		}

		/// <summary>
		/// Assigns the curve, minimum elevation, profile, start and end elevations and axis offset
		/// from the given object. ElementType and every other member keep their current values.
		/// </summary>
		public void Convert(GLineDrawObject lineObject)
		{
			base.ActualCurve = lineObject.ActualCurve;
			base.MinElev = lineObject.MinElev;
			base.Profile = lineObject.Profile;
			base.StartElevation = lineObject.StartElevation;
			base.EndElevation = lineObject.EndElevation;
			base.AxisOffset = lineObject.AxisOffset;
		}

		public override Dictionary<string, string> Serialize()
		{
			// Returns a new dictionary copied from the base result and adds no keys of its own.
			return new Dictionary<string, string>(base.Serialize());
		}

		public override void Deserialize(Dictionary<string, string> info)
		{
			base.Deserialize(info);
		}
	}
}
