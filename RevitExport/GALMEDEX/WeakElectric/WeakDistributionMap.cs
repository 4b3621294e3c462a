/*
 * Deduplicates weak distribution box entities. Two boxes match when name, class, width, thickness
 * and height are all equal. FindEdoElement returns -1 for other entity types, returns the cached
 * index on a match, and otherwise writes the entity and caches its index in a static dictionary
 * until Clear.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX.WeakElectric
{
	class WeakDistributionComparer : IEqualityComparer<NGfc2WeakDistribution>
	{

		public bool Equals(NGfc2WeakDistribution left, NGfc2WeakDistribution right)
		{
			// The three sizes are integers that the exporter rounds from parameter text, so values
			// such as 600.2 and 599.8 both become 600 and match.
			if (left.getName() == right.getName() && left.getClass() == right.getClass() 
				&& left.getCalcWidth() == right.getCalcWidth() && left.getThickness() == right.getThickness()
				&& left.getSelfHeight() == right.getSelfHeight())
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public int GetHashCode(NGfc2WeakDistribution obj)
		{
			// With one shared hash, Equals alone decides matches.
			return (-1);
		}
	}

	class WeakDistributionEdo2ElementMap
	{
		static WeakDistributionComparer weakDistributionComparer = new WeakDistributionComparer();
		static Dictionary<NGfc2WeakDistribution, int> dicDistribution2Index = new Dictionary<NGfc2WeakDistribution, int>(weakDistributionComparer);

		public static int FindEdoElement(NGfc2Entity entity)
		{
			if (!(entity is NGfc2WeakDistribution))
			{
				return -1;
			}
			NGfc2WeakDistribution gfcEntity = entity as NGfc2WeakDistribution;
			if (dicDistribution2Index.ContainsKey(gfcEntity))
			{
				return dicDistribution2Index[gfcEntity];
			}
			else
			{
				int edoValue = RevitWriter.WriteEntity(gfcEntity);
				dicDistribution2Index.Add(gfcEntity, edoValue);
				return edoValue;
			}
		}

		public static void Clear()
		{
			dicDistribution2Index.Clear();
		}

	}
}
