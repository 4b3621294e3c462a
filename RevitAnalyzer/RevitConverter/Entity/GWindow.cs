/*
 * Window entity on the opening base. Both constructors set ElementType to Window, with no check of
 * the cached object's type.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Entity
{
    /// <summary>
    /// 窗
    /// </summary>
    public class GWindow : GOpening
    {
        public GWindow(GCacheObject obj, IList<GeometryObject> geometries)
          : base(obj, geometries)
        {
			this.ElementType = GElementType.Window;
		}

        public GWindow()
        {
			this.ElementType = GElementType.Window;
		}
	}

}
