/*
 * Caches written lighting device entities, so that devices matching in name, class and ceiling
 * light model share one written index. FindEdoElement returns -1 for other entity types. On a miss
 * it writes the entity through RevitWriter and stores the index in a static dictionary, which
 * Clear resets.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX.Electric
{
	class GfcLightingDevComparer : IEqualityComparer<NGfc2LightDevice>
	{

		public bool Equals(NGfc2LightDevice left, NGfc2LightDevice right)
		{
			if (left.getName() == right.getName() && left.getClass() == right.getClass() 
				&& left.getCeilingLightModel() == right.getCeilingLightModel())
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public int GetHashCode(NGfc2LightDevice obj)
		{
			// With every hash equal, the dictionary relies entirely on Equals to detect a match.
			return (-1);
		}
	}

	class GfcLightingDevEdo2ElementMap
	{

		static GfcLightingDevComparer gfcLightingDevComparer = new GfcLightingDevComparer();
		static Dictionary<NGfc2LightDevice, int> dicLightingDev2Index = new Dictionary<NGfc2LightDevice,int>(gfcLightingDevComparer);

		public static int FindEdoElement(NGfc2Entity entity)
		{
			if (!(entity is NGfc2LightDevice))
			{
				return -1;
			}
			NGfc2LightDevice gfcEntity = entity as NGfc2LightDevice;
			if (dicLightingDev2Index.ContainsKey(gfcEntity))
			{
				return dicLightingDev2Index[gfcEntity];
			}
			else
			{
				int edoValue = RevitWriter.WriteEntity(gfcEntity);
				dicLightingDev2Index.Add(gfcEntity, edoValue);
				return edoValue;
			}
		}

		public static void Clear()
		{
			dicLightingDev2Index.Clear();
		}
	}
}
