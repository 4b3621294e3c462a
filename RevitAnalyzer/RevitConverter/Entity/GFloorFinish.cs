/*
 * Floor-finish entity on the slab-child base. The cache-object constructor marks it as a normal
 * floor finish only when the cached type is FloorFinish, and otherwise as None. Serialization
 * records the concrete class name.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitConverter.Entity
{
	/// <summary>
	/// 建筑地面
	/// </summary>
	public class GFloorFinish : GSlabChild
	{
		public GFloorFinish(GCacheObject cacheObj, IList<GeometryObject> geometies) : base(cacheObj, geometies)
		{
			var type = cacheObj.ElementType;
			if (type == GElementType.FloorFinish)
			{
				ElementType = GElementType.Normal_FloorFinish;
			}
			else
			{
				ElementType = GElementType.None;
			}
		}

		/// <summary>
		/// Builds from an existing slab through the base constructor, leaving ElementType as the
		/// base sets it.
		/// </summary>
		public GFloorFinish(GSlab gslab): base(gslab)
		{

		}

		public override Dictionary<string, string> Serialize()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>(base.Serialize());
			dic["分析数据结构名"] = GetType().Name;
			return dic;
		}
	}
}
