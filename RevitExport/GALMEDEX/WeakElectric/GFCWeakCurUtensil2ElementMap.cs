/*
 * Deduplicates weak-current utensil entities so that each one with a distinct name, class and
 * stander is written once. FindEdoElement rejects other entity types with -1 and returns the
 * stored index on a hit. On a miss it writes the utensil through RevitWriter and records the index
 * in a static dictionary that stays filled until Clear.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX.WeakElectric
{
	class GfcWeakCurUtensilComparer : IEqualityComparer<NGfc2WeakCurrentUtensil>
	{

		public bool Equals(NGfc2WeakCurrentUtensil left, NGfc2WeakCurrentUtensil right)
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

		public int GetHashCode(NGfc2WeakCurrentUtensil obj)
		{
			// Every hash is equal, so each lookup checks Equals against the stored keys.
			return (-1);
		}
	}

	class GfcWeakCurUtensil2ElementMap
	{

		static GfcWeakCurUtensilComparer gfcWeakCurUtensilComparer = new GfcWeakCurUtensilComparer();
		static Dictionary<NGfc2WeakCurrentUtensil, int> dicWeakCurUtensil2Index = new Dictionary<NGfc2WeakCurrentUtensil, int>(gfcWeakCurUtensilComparer);

		public static int FindEdoElement(NGfc2Entity entity)
		{
			if (!(entity is NGfc2WeakCurrentUtensil))
			{
				return -1;
			}
			NGfc2WeakCurrentUtensil gfcEntity = entity as NGfc2WeakCurrentUtensil;
			if (dicWeakCurUtensil2Index.ContainsKey(gfcEntity))
			{
				return dicWeakCurUtensil2Index[gfcEntity];
			}
			else
			{
				int edoValue = RevitWriter.WriteEntity(gfcEntity);
				dicWeakCurUtensil2Index.Add(gfcEntity, edoValue);
				return edoValue;
			}
		}

		public static void Clear()
		{
			dicWeakCurUtensil2Index.Clear();
		}
	}
}
