/*
 * Deduplicates weak-current device entities before writing. FindEdoElement returns -1 for other
 * entity types and returns the cached index for a device whose name, class and stander match one
 * already seen. Otherwise it writes the device and caches the new index. The static dictionary
 * persists across exporter instances until Clear runs.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX.WeakElectric
{
	class GfcWeakCurDevComparer : IEqualityComparer<NGfc2WeakCurrentDevice>
	{

		public bool Equals(NGfc2WeakCurrentDevice left, NGfc2WeakCurrentDevice right)
		{
			if (left.getName() == right.getName() && left.getClass() == right.getClass()
				&& left.getStander() == right.getStander())
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public int GetHashCode(NGfc2WeakCurrentDevice obj)
		{
			// The constant hash leaves all matching to Equals.
			return (-1);
		}
	}

	class GfcWeakCurDev2ElementMap
	{

		static GfcWeakCurDevComparer GfcWeakCurDevComparer = new GfcWeakCurDevComparer();
		static Dictionary<NGfc2WeakCurrentDevice, int> dicWeakCurDev2Index = new Dictionary<NGfc2WeakCurrentDevice, int>(GfcWeakCurDevComparer);

		public static int FindEdoElement(NGfc2Entity entity)
		{
			if (!(entity is NGfc2WeakCurrentDevice))
			{
				return -1;
			}
			NGfc2WeakCurrentDevice gfcEntity = entity as NGfc2WeakCurrentDevice;
			if (dicWeakCurDev2Index.ContainsKey(gfcEntity))
			{
				return dicWeakCurDev2Index[gfcEntity];
			}
			else
			{
				int edoValue = RevitWriter.WriteEntity(gfcEntity);
				dicWeakCurDev2Index.Add(gfcEntity, edoValue);
				return edoValue;
			}
		}

		public static void Clear()
		{
			dicWeakCurDev2Index.Clear();
		}

	}
}
