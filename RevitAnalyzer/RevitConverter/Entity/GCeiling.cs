/*
 * Ceiling entity on the slab-child base. The cache-object constructor tags it as a normal ceiling
 * only when the cached type is Ceiling, and otherwise as None. Serialization adds the concrete
 * class name.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Entity
{
	/// <summary>
	/// 吊顶
	/// </summary>
	public class GCeiling : GSlabChild
	{
		public GCeiling(GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
		{
			var type = cacheObj.ElementType;
			if (type == GElementType.Ceiling)
			{
				ElementType = GElementType.Normal_Ceiling;
			}
			else
			{
				ElementType = GElementType.None;
			}
		}

		/// <summary>
		/// Builds the ceiling from an existing slab through the base constructor, and sets no
		/// ElementType here.
		/// </summary>
		public GCeiling (GSlab gslab)
			:base(gslab)
		{

		}

		public override Dictionary<string, string> Serialize()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>(base.Serialize());
			// Writes into a copy of the base dictionary under the structure-name key, so the
			// stored name is the runtime class, for example GCeiling.
			dic["分析数据结构名"] = GetType().Name;
			return dic;
		}
	}
}
