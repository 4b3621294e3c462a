/*
 * Shared helpers that write string values into the GFC file and return the entity id that refers
 * to them.
 */
using Revit2GFCWriter;
using RevitExport.FENSALIX.ModelWraper;

namespace RevitExport.FENSALIX
{
	public class GfcCommonExporter
	{
		public static int ExportString(GfcWriter pWriter, string strValue)
		{
			int result = -1;
			// A repeated value returns the id cached in RelationshipCenter, so each distinct
			// string is written once while that cache holds it.
			if (RelationshipCenter.GetInstance().StringCache.ContainsKey(strValue))
			{
				return RelationshipCenter.GetInstance().StringCache[strValue];
			}
			RevitExport.FENSALIX.ModelWraper.GfcString gfcString = new RevitExport.FENSALIX.ModelWraper.GfcString();
			gfcString.setValue(strValue);
			result = pWriter.WriteEntity(gfcString);
			RelationshipCenter.GetInstance().StringCache.Add(strValue, result);
			return result;
		}
        public static int ExportElev(GfcWriter pWriter, double offset, string relativeElev = "层底标高")
        {
            string temp = offset > 0 ? "+":"";
            // Positive offsets get an explicit "+", negative ones carry "-" from ToString, and
            // near-zero offsets add nothing. For example, offset 1.5 appends "+1.50000" to
            // relativeElev.
            string sign = ExportUtils.IsAlmostEqual(offset, 0) ? "" : temp + offset.ToString("f5");
            return GfcCommonExporter.ExportString(pWriter, relativeElev + sign);
        }
	}
}
