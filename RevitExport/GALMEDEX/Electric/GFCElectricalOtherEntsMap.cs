/*
 * Deduplicates sundry electrical component entities before they are written. FindEdoElement
 * returns -1 for any other entity type. It returns the cached index when an entity with the same
 * name, class and stander was already seen, and otherwise writes the entity and caches its index.
 * The static dictionary keeps its entries across calls until Clear runs.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX.Electric
{
	class GfcElectricalOtherEntsComparer : IEqualityComparer<NGfc2ElectricalOtherEnts>
	{

		public bool Equals(NGfc2ElectricalOtherEnts left, NGfc2ElectricalOtherEnts right)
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

		public int GetHashCode(NGfc2ElectricalOtherEnts obj)
		{
			// A constant hash makes every lookup fall through to Equals.
			return (-1);
		}
	}

	class GfcElectricalOtherEntsEdo2ElementMap
	{
		static GfcElectricalOtherEntsComparer comparer = new GfcElectricalOtherEntsComparer();
		static Dictionary<NGfc2ElectricalOtherEnts, int> dicVenPipe2Index = new Dictionary<NGfc2ElectricalOtherEnts, int>(comparer);

		public static int FindEdoElement(NGfc2Entity entity)
		{
			if (!(entity is NGfc2ElectricalOtherEnts))
			{
				return -1;
			}
			NGfc2ElectricalOtherEnts gfcEntity = entity as NGfc2ElectricalOtherEnts;
			if (dicVenPipe2Index.ContainsKey(gfcEntity))
			{
				return dicVenPipe2Index[gfcEntity];
			}
			else
			{
				int edoValue = RevitWriter.WriteEntity(gfcEntity);
				dicVenPipe2Index.Add(gfcEntity, edoValue);
				return edoValue;
			}
		}

		public static void Clear()
		{
			dicVenPipe2Index.Clear();
		}

	}
}
