/*
 * Skirting entity derived from the dado type. Both constructors set ElementType to Normal_Skirt
 * after the base constructor runs, overriding whatever the base set.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Entity
{
	public class GSkirt : GDado
	{
		public GSkirt(GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
		{
			this.ElementType = GElementType.Normal_Skirt;
		}
		public GSkirt ()
		{
			this.ElementType = GElementType.Normal_Skirt;
		}
	}
}
