using System.Collections.Generic;
using Autodesk.Revit.DB;
using Revit2GFCOperation;

namespace RevitExport.FENSALIX
{
    /// <summary>
    /// Looks up the extends and split pieces the analysis pre-process stored for a wall.
    /// </summary>
    public static class WallExporter
    {
        /// <summary>
        /// Null when the wall has no extends.
        /// </summary>
        public static IList<WallExtend> FindWallExtend(Element element)
        {
            IList<WallExtend> extends;
            GlobalDocumentVar.curWallExtendTable.TryGetValue(element.Id.IntegerValue, out extends);
            return extends;
        }

        /// <summary>
        /// Null when the wall was not split.
        /// </summary>
        public static IList<SplitWallExtend> FindSplitWallExtend(Element element)
        {
            IList<SplitWallExtend> extends;
            GlobalDocumentVar.curSplitWallTable.TryGetValue(element.Id.IntegerValue, out extends);
            return extends;
        }
    }
}
