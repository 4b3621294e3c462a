/*
 * Sump (pit) entity holding top elevation, bottom slab thickness, outline loops, an insertion
 * point and two per-side distance lists. Serialize writes each value under a fixed key, storing
 * the lists as JSON arrays of strings. Deserialize treats every key of its own as optional, so
 * older or partial dictionaries still load.
 */
using Autodesk.Revit.DB;
using RevitAnalyzer.CommonEntity;
using RevitAnalyzer.Utility;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace RevitAnalyzer.RevitConverter.Entity
{
	/// <summary>
	/// 坑
	/// </summary>
	public class GSump:GDrawObject
	{
		/// <summary>
		/// Read and written only as a list of numbers. It stays null unless set or deserialized.
		/// </summary>
		public List<double> BottomWide { get; set; }

		public List<double> Outside { get; set; }//坑的出边距离
		/// <summary>
		/// 坑顶标高
		/// </summary>
		public double SlabTopElev { get; set; }
		/// <summary>
		/// 坑底板厚度
		/// </summary>
		public double BottomSlabThick { get; set; }
		/// <summary>
		/// 坑轮廓
		/// </summary>
		public IList<CurveLoop> CurveLoops { get; set; }
		public XYZ InsertPt { get; set; }
		/// <summary>
		/// Only a cached type of Sump gives Normal_Sump; every other type becomes None.
		/// </summary>
		public GSump(GCacheObject cacheObj, IList<GeometryObject> geometies):base(cacheObj,geometies)
		{
			var type = cacheObj.ElementType;
			if (type == GElementType.Sump)
			{
				ElementType = GElementType.Normal_Sump;
			}
			else
			{
				ElementType = GElementType.None;
			}

		}

		/// <summary>
		/// Defers entirely to the base, so InsertPt and CurveLoops are not transformed by this
		/// override.
		/// </summary>
		public override void ApplyTransform(Transform mat)
		{
			base.ApplyTransform(mat);
		}


		public override Dictionary<string, string> Serialize()
		{
			Dictionary<string, string> dic = new Dictionary<string, string>(base.Serialize());
			dic["坑板顶标高"] = this.SlabTopElev.ToString();
			dic["坑底板厚度"] = this.BottomSlabThick.ToString();
			// The point and loops are written only when non-null, and Deserialize likewise
			// restores them only when their keys exist.
			if (this.InsertPt != null) dic["插入点"] = GeometrySerializer.SerializePoint(this.InsertPt);
			if (this.CurveLoops != null) dic["轮廓"] = GeometrySerializer.SerializeCurveLoopList(this.CurveLoops);
			dic["分析数据结构名"] = GetType().Name;
			var js = new JavaScriptSerializer();
			if(BottomWide != null)
			{
				List<string> parms = new List<string>();
				foreach(var item in BottomWide)
				{
					parms.Add(item.ToString());
				}
				// Each number is turned to text first, so [0.5, 1.2] is stored as the JSON array
				// ["0.5","1.2"].
				dic["放坡底宽"] = js.Serialize(parms);
			}
			if (Outside != null)
			{
				List<string> parms = new List<string>();
				foreach (var item in Outside)
				{
					parms.Add(item.ToString());
				}
				dic["坑底出边距离"] = js.Serialize(parms);
			}
			return dic;
		}

		public override void Deserialize(Dictionary<string, string> info)
		{
			base.Deserialize(info);
			if(info.ContainsKey("坑板顶标高"))
			{
				double val = 0;
				// A missing key leaves the property unchanged, while an unparseable value sets it
				// to 0.
				double.TryParse(info["坑板顶标高"], out val);
				this.SlabTopElev = val;
			}
			if(info.ContainsKey("坑底板厚度"))
			{
				double val = 0;
				double.TryParse(info["坑底板厚度"], out val);
				this.BottomSlabThick = val;
			}
			if (info.ContainsKey("轮廓")) this.CurveLoops = GeometrySerializer.DeserializeCurveLoopList(info["轮廓"]);
			if (info.ContainsKey("插入点")) this.InsertPt = GeometrySerializer.DeserializePoint(info["插入点"]);
			var js = new JavaScriptSerializer();
			if (info.ContainsKey("放坡底宽"))
			{
				// A fresh list replaces any previous one. Unparseable items are added as 0, so the
				// item count matches the stored array.
				BottomWide = new List<double>();
				var parms = js.Deserialize<List<string>>(info["放坡底宽"]);
				foreach(var item in parms)
				{
					double val = 0;
					double.TryParse(item,out val);
					this.BottomWide.Add(val);
				}
			}
			if(info.ContainsKey("坑底出边距离"))
			{
				Outside = new List<double>();
				var parms= js.Deserialize<List<string>>(info["坑底出边距离"]);
				foreach (var item in parms)
				{
					double val = 0;
					double.TryParse(item, out val);
					Outside.Add(val);
				}
			}
		}
	}
}
