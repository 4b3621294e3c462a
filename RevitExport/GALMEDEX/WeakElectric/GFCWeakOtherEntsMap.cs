/*
 * Deduplicates weak-current sundry component entities before writing. FindEdoElement returns -1
 * for other entity types and reuses the cached index when name, class and stander match an entity
 * already written. Otherwise it writes the entity and caches its index. The static dictionary
 * keeps its entries until Clear empties it.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX.WeakElectric
{
	class GfcWeakOtherEntsComparer : IEqualityComparer<NGfc2WeakOtherEnts>
	{

		public bool Equals(NGfc2WeakOtherEnts left, NGfc2WeakOtherEnts right)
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

		public int GetHashCode(NGfc2WeakOtherEnts obj)
		{
			// A constant hash makes matching depend on Equals alone.
			return (-1);
		}
	}

	class GfcWeakOtherEnts2ElementMap
	{
		static GfcWeakOtherEntsComparer gfcWeakOtherEntsComparer = new GfcWeakOtherEntsComparer();
		static Dictionary<NGfc2WeakOtherEnts, int> dicWeakOtherEnts2Index = new Dictionary<NGfc2WeakOtherEnts, int>(gfcWeakOtherEntsComparer);

		public static int FindEdoElement(NGfc2Entity entity)
		{
			if (!(entity is NGfc2WeakOtherEnts))
			{
				return -1;
			}
			NGfc2WeakOtherEnts gfcEntity = entity as NGfc2WeakOtherEnts;
			if (dicWeakOtherEnts2Index.ContainsKey(gfcEntity))
			{
				return dicWeakOtherEnts2Index[gfcEntity];
			}
			else
			{
				int edoValue = RevitWriter.WriteEntity(gfcEntity);
				dicWeakOtherEnts2Index.Add(gfcEntity, edoValue);
				return edoValue;
			}
		}

		public static void Clear()
		{
			dicWeakOtherEnts2Index.Clear();
		}

	}
}
