/*
 * Static helpers for turning Revit elements into model data. They map each element's family tag to
 * a named type and use the static name lists to sort it into one of four groups. Starting from a
 * fitting or device, they gather joined pipes, fittings and devices, either by walking connectors
 * or by bounding-box overlap, into hash sets the caller passes by ref; those sets also act as the
 * visited sets that stop recursion. They also filter wall intersections by vertical overlap,
 * compare bounding boxes to choose which overlapping elements to delete, and provide comparers for
 * deduplicating and ordering elements and curves.
 */
using Autodesk.Revit.DB;
using RevitGeometryUtil;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Revit2GFCModel
{
	/// <summary>
	/// Edo对象的通用操作集合
	/// </summary>
	public class EdoCommonOperation
	{
		/// <summary>
		/// Builds a new dictionary on every access, so changes to a returned instance never reach
		/// later callers. The name "柱" is listed under both eBodyIntersect and eLinePerpendicular.
		/// </summary>
		private static Dictionary<IntersectCheckType, List<string>> GetCheckableGldNames
		{
			get
			{
				return new Dictionary<IntersectCheckType, List<string>>()
			{
				{ IntersectCheckType.eBodyIntersect, new List<string>(){ "现浇板", "构造柱", "柱", "过梁", "门", "窗", "墙洞", "板洞", "楼梯", "雨篷", "散水", "台阶", "楼地面", "天棚", "吊顶", "屋面" } },
				{IntersectCheckType.eLineParallel, new List<string>(){ "基础梁", "墙", "幕墙", "连梁", "圈梁", "栏板", "压顶", "墙面", "墙裙", "踢脚", "保温层", "栏杆扶手", "剪力墙", "屋面框架梁", "框支梁", "框架梁", "井字梁", "非框架梁" } },
				{IntersectCheckType.eLinePerpendicular, new List<string>(){ "柱", "框架柱","框支柱","暗柱","端柱" } },
				{IntersectCheckType.eBodyIntersectAndLineParallel, new List<string>(){ "挑檐"} }

			};
			}
		}
		public static Curve GetLocationCurve(Element element)
		{
			Curve curve = null;
			if (element.Location != null)
			{
				LocationCurve location = element.Location as LocationCurve;
				if (location != null)
				{
					// Clones the curve so the caller can change it without moving the element.
					curve = location.Curve.Clone();
				}
			}
			return curve;
		}
		/// <summary>
		/// Absolute height of a wall constraint: the elevation of the level held by the named
		/// parameter plus the named offset. For example, level elevation 10 and offset 2 give 12.
		/// Returns -1 when the parameter does not point to a Level.
		/// </summary>
		private static double GetWallHeight(Autodesk.Revit.DB.Document doc, Element element, string levelParamName, string offsetName)
		{
			double height = -1;
			Parameter unConnectHeightLevelParam = GLDRevitAPI.MultiVersionFunctions.GetElementParameter(element, levelParamName);
			Parameter unConnectHeightOffsetParam = GLDRevitAPI.MultiVersionFunctions.GetElementParameter(element, offsetName);
			Autodesk.Revit.DB.Level lvTopConstraint = doc.GetElement(unConnectHeightLevelParam.AsElementId()) as Autodesk.Revit.DB.Level;
			if (lvTopConstraint != null)
				height = lvTopConstraint.Elevation + unConnectHeightOffsetParam.AsDouble();

			return height;
		}

		/// <summary>
		/// 检查墙是否相交部分需要删除
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="element"></param>
		/// <param name="relatedElements"></param>
		/// <returns></returns>
		public static IList<ElementId> FilterRealIntersectElements(Document doc, Element element, IList<ElementId> relatedElements)
		{
			List<ElementId> intersectIds = new List<ElementId>();

			// Only walls get the vertical-overlap check. Every other category keeps all related
			// ids unchanged.
			if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
			{
				// The first pair gives the wall's bottom and the second gives its top.
				double wallConstraintHeight = GetWallHeight(doc, element, "底部限制条件", "底部偏移");
				double wallHeight = GetWallHeight(doc, element, "顶部约束", "顶部偏移");
				foreach (var id in relatedElements)
				{
					var relElement = doc.GetElement(id);
					if (relElement.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
					{
						double relWallConstraintHeight = GetWallHeight(doc, relElement, "底部限制条件", "底部偏移");
						double relWallHeight = GetWallHeight(doc, relElement, "顶部约束", "顶部偏移");
						// A -1 from GetWallHeight, or any negative height, skips the overlap test,
						// so that related wall is kept as intersecting.
						if (wallConstraintHeight >= 0 && wallHeight >= 0 && relWallConstraintHeight >= 0 && relWallHeight >= 0)
						{
							// The related wall is dropped when its vertical span does not overlap
							// this wall's span: this wall's top is not above the other's bottom,
							// or the other's top is not above this wall's bottom.
							if (MathUtil.CompareValue(wallHeight, relWallConstraintHeight) <= 0 || MathUtil.CompareValue(relWallHeight, wallConstraintHeight) <= 0)
								continue;  //墙在同一标高不相交
						}
						intersectIds.Add(id);
					}
					else
					{
						// Related elements that are not walls are always kept.
						intersectIds.Add(id);
					}
				}
			}
			else {
				intersectIds.AddRange(relatedElements);
			}

			return intersectIds;
		}

		/// <summary>
		/// Returns the other names that share a group in IdenticalMapData with gldType. For
		/// example, "柱" gives ["结构柱"]. Returns null when gldType is in no group, so callers must
		/// check for null.
		/// </summary>
		public static List<string> GetIdenticalGldTypes(string gldType)
	    {
		    for (int index = 0; index < IdenticalMapData.Count; index++)
		    {
			    var list = IdenticalMapData[index];
				// Contains matches case-sensitively, but exclusion of the name itself below
				// ignores case.
				if (list.Contains(gldType))
			    {
				    List<string> otherTypes = new List<string>();
					foreach (var item in list)
				    {
						if (string.Compare(item, gldType, StringComparison.OrdinalIgnoreCase) == 0)
							continue;

					    otherTypes.Add(item);
				    }

					return otherTypes;
			    }
		    }

		    return null;
	    }
		/// <summary>
		/// Finds the first entry in the check table whose name list holds gldType, and reports that
		/// entry's check type through intersectType. On no match it returns false and leaves
		/// intersectType as the caller set it.
		/// </summary>
		public static bool IsIntersectCheckNeeded(string gldType, ref IntersectCheckType intersectType)
		{
			bool flag = false;
			var gdlMapping = GetCheckableGldNames;
			foreach (KeyValuePair<IntersectCheckType, List<string>> item in gdlMapping)
			{
				// Because a name can appear under two keys, the entry that enumerates first
				// decides which check type is reported.
				if (item.Value.Contains(gldType))
				{
					intersectType = item.Key;
					flag = true;
					break;
				}
			}

			return flag;
		}
		//仅保留最大: 优先求交
		public static bool GetDelElements(Element designatedElement, IList<Element> intersectElements,
			out List<Element> delElements)
	    {
		    // Reports false if any intersecting element could not be placed for deletion.
		    bool isComplete = true;
		    delElements = new List<Element>();
		    for (int index = 0; index < intersectElements.Count; index++)
		    {
			    Element element = intersectElements[index];
			    int result = CompareOutline(designatedElement, element);
			    // Both an identical box (0) and a box contained in the designated one (1) mark the
			    // element for deletion. If the element's box contains the designated one (-1), or
			    // they only partly overlap (-2), it is kept and the result becomes incomplete.
			    if (result == 0)
			    {
				    delElements.Add(element);
			    }
			    else if (result == 1)
			    {
				    delElements.Add(element);
			    }
			    else
				    isComplete = false;
		    }

		    return isComplete;
		}
		/// <summary>
		/// Compares axis-aligned bounding boxes with tolerance 0.001. It returns 0 when the boxes
		/// are equal, 1 when lhs contains rhs, -1 when rhs contains lhs, and -2 when neither
		/// contains the other.
		/// </summary>
		public static int CompareOutline(Element lhsElement, Element rhsElement)
		{
			int result = 0;

			BoundingBoxXYZ lhsBox = lhsElement.get_BoundingBox(null);
			BoundingBoxXYZ rhsBox = rhsElement.get_BoundingBox(null);
			// Equality is tested first because two equal boxes each contain the other, which would
			// otherwise give 1.
			if (lhsBox.Min.IsAlmostEqualTo(rhsBox.Min, 0.001) && lhsBox.Max.IsAlmostEqualTo(rhsBox.Max, 0.001))
			{
				return 0;
			}

			Outline lhsOutline = new Outline(lhsBox.Min, lhsBox.Max);
			Outline rhsOutline = new Outline(rhsBox.Min, rhsBox.Max);

			if (lhsOutline.ContainsOtherOutline(rhsOutline, 0.001))
				result = 1;
			else if (rhsOutline.ContainsOtherOutline(lhsOutline, 0.001))
				result = -1;
			else
				result = -2;
			return result;
		}

		/// <summary>
		/// Returns elements whose bounding boxes overlap the designated element's box. Overlap of
		/// boxes is coarser than overlap of bodies. The designated element's own box overlaps
		/// itself, so it can appear in the result when it is in the searched set.
		/// </summary>
		public static IList<Element> GetIntersectedElement(Document doc, Element designatedElement, IList<ElementId> elementIds, bool isCurveSpecific = true)
		{
			BoundingBoxXYZ elementBox = designatedElement.get_BoundingBox(null);
			Outline elementOutline = new Outline(elementBox.Min, elementBox.Max);
			BoundingBoxIntersectsFilter boxIntersectsFilter = new BoundingBoxIntersectsFilter(elementOutline);

			ElementIsCurveDrivenFilter curveDrivenFilter = new ElementIsCurveDrivenFilter();
			LogicalAndFilter andFilter = null;
			// When isCurveSpecific is true, the results are limited to curve-driven elements such
			// as pipes and walls. Otherwise the single box filter is wrapped in an AND so both
			// branches share one filter variable.
			if (isCurveSpecific)
			{
				List<ElementFilter> filters = new List<ElementFilter>()
				{
					boxIntersectsFilter,
					curveDrivenFilter
				};
				andFilter = new LogicalAndFilter(filters);
			}
			else
			{
				List<ElementFilter> filters = new List<ElementFilter>()
				{
					boxIntersectsFilter
				};
				andFilter = new LogicalAndFilter(filters);
			}

			FilteredElementCollector fEleCollector = null;
			IList<Element> elements = null;
			// A non-null id list limits the search to those ids. Null searches the whole document.
			if (elementIds != null)
			{
				fEleCollector = new FilteredElementCollector(doc, elementIds)
					.WherePasses(andFilter);
			}
			else
			{
				fEleCollector = new FilteredElementCollector(doc)
					.WherePasses(andFilter);
			}

			if (fEleCollector != null)
			{
				elements = fEleCollector.ToElements();
			}

			return elements;
		}

		/// <summary>
		/// Classifies an element: 1 is a generated fitting, 2 is an attachment, 3 is a device, 4 is
		/// a host, and 0 is unknown or untagged.
		/// </summary>
		private static int GetGldType(RevitData curData, Element element)
		{
			int type = 0;
			string gldType = "";
			FamilyTag tag = RevitModel.ElementType(element);
			if (tag == null)
				return type;

			if (curData.GLDTypeTable.ContainsKey(tag))
			{
				gldType = curData.GLDTypeTable[tag];
			}

			// An untagged element, or a tag missing from GLDTypeTable, leaves gldType empty and
			// gives 0. Otherwise the lists are tried in the order below, each ignoring case, and
			// the first match wins.
			if (string.IsNullOrEmpty(gldType))
				return type;

			//可以是GQI生成，也可以是常规的通头族
			if (GQIGenerateAttachmentNames.Exists(e => string.Compare(e, gldType, StringComparison.OrdinalIgnoreCase) == 0))
			{
				type = 1;
			}
			else if (AttachmentNames.Exists(e => string.Compare(e, gldType, StringComparison.OrdinalIgnoreCase) == 0))
			{
				type = 2;
			}
			else if (DeviceNames.Exists(e => string.Compare(e, gldType, StringComparison.OrdinalIgnoreCase) == 0))
			{
				type = 3;
			}
			else if (HostNames.Exists(e => string.Compare(e, gldType, StringComparison.OrdinalIgnoreCase) == 0))
			{
				type = 4;
			}

			return type;
		}
		/// <summary>
		/// Seeds the walk with the start instance, then follows each connector through
		/// IterateConnector. The three sets accumulate across the whole traversal and are not
		/// cleared here.
		/// </summary>
		public static void GetConnectedEdoByConnector(RevitData curData, Element element,
			ref HashSet<MEPCurve> hosts, ref HashSet<FamilyInstance> devices, ref HashSet<FamilyInstance> attachments)
		{
			FamilyInstance targetElement = element as FamilyInstance;
			if (targetElement != null)
			{
				int eleType = GetGldType(curData, element);

				// Any start instance that is not a device, including one classed 0, is recorded as
				// an attachment.
				if (eleType == 3) //device
				{
					devices.Add(targetElement);
				}
				else
				{
					attachments.Add(targetElement);
				}

				if(targetElement.MEPModel == null || targetElement.MEPModel.ConnectorManager == null)
					return;

				var connectors = targetElement.MEPModel.ConnectorManager.Connectors;
				foreach (Connector connector in connectors)
				{
					IterateConnector(curData, connector, ref hosts, ref devices, ref attachments);
				}
			}
		}
		/// <summary>
		/// Walks outward from one connector. It recurses only through fittings and attachments (1
		/// and 2). Devices and hosts are recorded but not followed, so each branch of the walk
		/// stops at them.
		/// </summary>
		private static void IterateConnector(RevitData curData, Connector connector,
			ref HashSet<MEPCurve> hosts, ref HashSet<FamilyInstance> devices, ref HashSet<FamilyInstance> attachments)
		{
			foreach (Connector connectedConnector in connector.AllRefs) //ConnectorType.Logical
			{
				// Logical connectors join elements without a physical link, so they are skipped.
				if (connectedConnector.ConnectorType == ConnectorType.Logical)
					continue;

				Element connectedElement = connectedConnector.ConnectorManager.Owner;
				int eleType = GetGldType(curData, connectedElement);

				switch (eleType)
				{
					case 1:
					case 2:
						// The Contains check is what ends recursion. Without it, a loop of
						// fittings, or the connector pointing back to the fitting just left, would
						// recurse without end.
						if (!attachments.Contains(connectedElement as FamilyInstance))
						{
							attachments.Add(connectedElement as FamilyInstance);

							// Every connector of the fitting is followed, including the one just
							// arrived through. The visited check stops the walk from going back.
							var connectors = connectedConnector.ConnectorManager.Connectors;
							foreach (Connector nextConnector in connectors)
							{
								IterateConnector(curData, nextConnector, ref hosts, ref devices, ref attachments);
							}
						}
						break;
					case 3:
						if (!devices.Contains(connectedElement as FamilyInstance))
						{
							devices.Add(connectedElement as FamilyInstance);
						}
						break;
					case 4:
						if (!hosts.Contains(connectedElement as MEPCurve))
						{
							hosts.Add(connectedElement as MEPCurve);
						}
						break;
				}
			}
		}
		/// <summary>
		/// A variant of the connector walk that needs no type table. Fittings are recognised by
		/// category name, and pipes by being an MEPCurve. Only the start element is ever added to
		/// devices.
		/// </summary>
		public static void GetPipeOfDevice(Element element,
			ref HashSet<MEPCurve> hosts, ref HashSet<FamilyInstance> devices, ref HashSet<FamilyInstance> attachments)
		{
			FamilyInstance targetElement = element as FamilyInstance;
			if (targetElement != null)
			{
				devices.Add(targetElement);

				if (targetElement.MEPModel == null || targetElement.MEPModel.ConnectorManager == null)
					return;

				var connectors = targetElement.MEPModel.ConnectorManager.Connectors;
				foreach (Connector connector in connectors)
				{
					IterateConnector(connector, ref hosts, ref devices, ref attachments);
				}
			}
		}
		private static void IterateConnector(Connector connector,
			ref HashSet<MEPCurve> hosts, ref HashSet<FamilyInstance> devices, ref HashSet<FamilyInstance> attachments)
		{
			foreach (Connector connectedConnector in connector.AllRefs) //ConnectorType.Logical
			{
				if (connectedConnector.ConnectorType == ConnectorType.Logical)
					continue;
				var connectedElement = connectedConnector.ConnectorManager.Owner;
				if (connectedElement is FamilyInstance)
				{
					var family = connectedElement as FamilyInstance;
					string category = connectedElement.Category.Name;
					// The category name must equal this literal exactly. Family instances of any
					// other category are neither recorded nor followed.
					if (category.CompareTo("管件") == 0)
					{
						if (!attachments.Contains(connectedElement as FamilyInstance))
						{
							attachments.Add(connectedElement as FamilyInstance);

							var connectors = connectedConnector.ConnectorManager.Connectors;
							foreach (Connector nextConnector in connectors)
							{
								IterateConnector(nextConnector, ref hosts, ref devices, ref attachments);
							}
						}
					}
				}
				else if (connectedElement is MEPCurve)
				{
					// MEPCurve hosts are recorded but not followed, so the walk ends at pipes and
					// ducts.
					if (!hosts.Contains(connectedElement as MEPCurve))
					{
						hosts.Add(connectedElement as MEPCurve);
					}
				}
			}
		}

		/// <summary>
		/// Uses bounding-box overlap in place of connectors. Each newly found fitting or attachment
		/// is searched again recursively, and the attachments set serves as the visited set.
		/// </summary>
		public static void GetConnectedEdoByBodyIntersect(RevitData curData, Element element,
			ref HashSet<MEPCurve> hosts, ref HashSet<FamilyInstance> attachments)
		{
			FamilyInstance targetElement = element as FamilyInstance;
			if (targetElement != null)
			{
				// The start element is added before the search. Its own box overlaps itself, so
				// without this it would be found and searched again.
				attachments.Add(targetElement);

				IList<Element> connectedEles = EdoCommonOperation.GetIntersectedElement(curData.Document, targetElement, null, false);

				if (connectedEles != null)
				{
					foreach (var ele in connectedEles)
					{
						int eleType = GetGldType(curData, ele);

						switch (eleType)
						{
							case 1:
							case 2:
								if (!attachments.Contains(ele as FamilyInstance))
								{
									attachments.Add(ele as FamilyInstance);
									GetConnectedEdoByBodyIntersect(curData, ele as FamilyInstance, ref hosts, ref attachments);
								}
								break;
							// Devices found by overlap are ignored and not collected.
							case 3:
								break;
							case 4:
								if (!hosts.Contains(ele as MEPCurve))
								{
									hosts.Add(ele as MEPCurve);
								}
								break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Builds a display name: the tag name with the system type name appended in brackets. For
		/// example, Name "A" with SystemTypeName "B" gives "A[B]".
		/// </summary>
		public static string GetSymbolName(FamilyTag tag)
		{
			string symbolName = tag.Name;

			if (!string.IsNullOrEmpty(tag.SystemTypeName))
			{
				string sysTypeName = tag.SystemTypeName;
				// Text after the last "[" is tried as a serialized FamilyTag. If it parses, that
				// suffix is cut from "[" onward. For example, "B[{...}" with a parsable tail
				// becomes "B".
				int lastIndex = tag.SystemTypeName.LastIndexOf("[");
				if (lastIndex != -1)
				{
					string subSysTypeName = tag.SystemTypeName.Substring(lastIndex + 1);
					JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
					FamilyTag sysTypeTag = null;
					try
					{
						// Parse failures are swallowed, and the system type name is then kept
						// whole, brackets included.
						sysTypeTag = jsSerializer.Deserialize<FamilyTag>(subSysTypeName);
					}
					catch (ArgumentException)
					{
					}
					catch (InvalidOperationException)
					{
					}
					if (sysTypeTag != null)
					{
						sysTypeName = tag.SystemTypeName.Remove(lastIndex);
					}
				}

				symbolName += "[" + sysTypeName + "]";
			}

			return symbolName;
		}
		/// <summary>
		/// True when the end points share X and Y within 1e-6, so the run is along Z. Only the end
		/// points are tested, not the path between them.
		/// </summary>
		public static bool IsVertical(MEPCurve mepCurve)
		{
			var curve = GetMEPCurve(mepCurve);
			var startPoint = curve.GetEndPoint(0);
			var endPoint = curve.GetEndPoint(1);
			return (MathUtil.IsAlmostEqual(startPoint.X, endPoint.X, 1e-06) && MathUtil.IsAlmostEqual(startPoint.Y, endPoint.Y, 1e-06));
		}
		public static bool IsHorizontal(MEPCurve mepCurve)
		{
			var curve = GetMEPCurve(mepCurve);
			var startPoint = curve.GetEndPoint(0);
			var endPoint = curve.GetEndPoint(1);
			// Horizontal means equal end-point Z within 1e-6, whatever the run in plan.
			return (MathUtil.IsAlmostEqual(startPoint.Z, endPoint.Z, 1e-06));
		}
		/// <summary>
		/// Unlike GetLocationCurve, this returns the location curve without cloning it.
		/// </summary>
		public static Curve GetMEPCurve(MEPCurve curve)
		{
			if (curve == null)
				return null;

			var location = curve.Location as LocationCurve;
			return location.Curve;
		}
		#region 属性
		//名称同"部件通用属性备份20240429.xls"中的"族名称"
		public static List<string> GQIGenerateAttachmentNames = new List<string>()
		{
			"通头管件(GQI生成)",
			"水管通头(GQI生成)",
			"风管通头(GQI生成)",
			"Air Duct Fittings(generated by TME)", //sub_status类型需要
			"Cable Tray Fittings(generated by TME)",
			"Pipe Fittings(generated by TME)",
		};

		//名称同"部件通用属性备份20240429.xls"中的"族名称"
		public static List<string> AttachmentNames = new List<string>
		{
			"风管部件(通)",
			"阀门法兰",
			"管道附件",
			"水管部件",

			"Valve_Flange",
			"Duct Component(ACMV)",
			"Pipe Ancillaries",
			"Pipe Accessory",
		};

		/// <summary>
		/// Names classed as devices (type 3) by GetGldType. They are matched ignoring case.
		/// </summary>
		public static List<string> DeviceNames = new List<string>()
		{
			"卫生器具(水)",
			"设备(水)",
			"通风设备(通)",
			"供暖器具(暖)",
			"燃气器具(暖)",
			"设备(暖)",
			"电气设备(电)",
			"配电箱柜(电)",
			"开关插座(电)",
			"照明灯具(电)",
			"消防设备(消)",
			"喷头(消)",
			"消火栓(消)",
			"配电箱柜(消)",
			"消防器具(消)",
			"弱电设备(弱)",
			"弱电器具(弱)",
			"弱电器具(弱)",
			"配电箱柜(弱)",

			"Sanitary Ware(PS)",
			"Equipment(PS)",
			"Equipment(ACMV)",
			"Electrical Equipment(Elec)",
			"Distribution Box(Fire)",
			"Switch_Socket(Elec)",
			"Lighting Fixture(Elec)",
			"Fire Equipment(Fire)",
			"Sprinkler(Fire)",
			"Distribution Box(Fire)",
			"Fire Device(Fire)",
		};

		/// <summary>
		/// Names classed as hosts (type 4), the last group GetGldType tries.
		/// </summary>
		public static List<string> HostNames = new List<string>()
		{
			"管道(水)",
			"通风管道(通)"  ,
			"空调水管(通)",
			"管道(暖)",
			"电线导管(电)",
			"电缆导管(电)"  ,

			"管道(消)",
			"电线导管(消)",
			"电缆导管(消)",
			"电线导管(弱)",
			"电缆导管(弱)",

			"Pipe(PS)",
			"Air Duct(ACMV)",
			"Pipe(ACMV)",
			"Wire Conduit(Fire)",
			"Cable Conduit(Fire)",
			"Pipe(Fire)",
			"Wire Conduit(Elec)",
			"Cable Conduit(Elec)",
		};
		#endregion

		/// <summary>
		/// 平铺常量，指定多个零件的GLDType需要做相同的处理
		/// </summary>
		private static List<List<string>> IdenticalMapData = new List<List<string>>()
		{
			new List<string>
			{
				"柱",
				"结构柱",
			},
		};

	}

	/// <summary>
	/// Treats elements as equal by element id, so different wrapper objects for one element
	/// collapse to one entry in hashed collections.
	/// </summary>
	public class ElementComparer : IEqualityComparer<Element>
	{
		public static ElementComparer Comparer = new ElementComparer();

		public bool Equals(Element x, Element y)
		{

			if (x == null || y == null || !x.IsValidObject || !y.IsValidObject)
				return true;

			if (x.Id.IntegerValue == y.Id.IntegerValue)
				return true;

			return false;
		}

		public int GetHashCode(Element obj)
		{
			// Null or invalid elements all share hash -1. Valid elements hash by their id value.
			if (obj == null || !obj.IsValidObject)
				return -1;

			return obj.Id.IntegerValue;
		}
	}
	/// <summary>
	/// Two curves are equal when their end points match within Revit's default tolerance, in the
	/// same or reversed direction. Shape between the ends is ignored, so a line and an arc with the
	/// same ends compare equal.
	/// </summary>
	public class CurveComparer : IEqualityComparer<Curve>
	{
		public static CurveComparer Comparer = new CurveComparer();

		public bool Equals(Curve x, Curve y)
		{
			if ((x.GetEndPoint(0).IsAlmostEqualTo(y.GetEndPoint(0)) && x.GetEndPoint(1).IsAlmostEqualTo(y.GetEndPoint(1))) ||
				(x.GetEndPoint(0).IsAlmostEqualTo(y.GetEndPoint(1)) && x.GetEndPoint(1).IsAlmostEqualTo(y.GetEndPoint(0))))
				return true;

			return false;
		}
		public int GetHashCode(Curve obj)
		{
			// The hash is constant, because Equals matches endpoints within tolerance and in either
			// direction. All curves share one bucket, so hashed lookups fall back to Equals.
			return 0;
		}
	}
	/// <summary>
	/// Orders elements by the position of their category in typeSequence.
	/// </summary>
	public class ElementCategoryComparer : IComparer<Element>
	{
		public static ElementCategoryComparer Comparer = new ElementCategoryComparer();

		/// <summary>
		/// 建模时族类别排序
		/// </summary>
		private List<int> typeSequence = new List<int>()
		{
			(int)BuiltInCategory.OST_PipeCurves,
			(int)BuiltInCategory.OST_DuctCurves,
			(int)BuiltInCategory.OST_CableTray,
			(int)BuiltInCategory.OST_Conduit,
			(int)BuiltInCategory.OST_PipeAccessory,
			(int)BuiltInCategory.OST_PipeFitting,
			(int)BuiltInCategory.OST_DuctAccessory,
			(int)BuiltInCategory.OST_DuctTerminal,
			(int)BuiltInCategory.OST_DuctFitting,
			(int)BuiltInCategory.OST_GenericModel,
			(int)BuiltInCategory.OST_PlumbingFixtures,
			(int)BuiltInCategory.OST_MechanicalEquipment,
			(int)BuiltInCategory.OST_SpecialityEquipment,
			(int)BuiltInCategory.OST_Sprinklers,
			(int)BuiltInCategory.OST_FireAlarmDevices,
			(int)BuiltInCategory.OST_ElectricalEquipment,
			(int)BuiltInCategory.OST_ElectricalFixtures,
			(int)BuiltInCategory.OST_LightingDevices,
			(int)BuiltInCategory.OST_LightingFixtures,
			(int)BuiltInCategory.OST_DataDevices,
			(int)BuiltInCategory.OST_TelephoneDevices,
			(int)BuiltInCategory.OST_CommunicationDevices,
			(int)BuiltInCategory.OST_SecurityDevices,
		};

		/// <summary>
		/// For example, a pipe (index 0) compared with a duct fitting (index 8) gives a negative
		/// result, so pipes are placed first.
		/// </summary>
		public int Compare(Element x, Element y)
		{
			//按大小有序排列, 从前往后构建
			int index_x = typeSequence.IndexOf(x.Category.Id.IntegerValue);
			int index_y = typeSequence.IndexOf(y.Category.Id.IntegerValue);

			// This returns 0 when x and y have the same index. A category missing
			// from typeSequence gets index -1, so it sorts ahead of every listed category.
			return index_x.CompareTo(index_y);
		}
	}


}
