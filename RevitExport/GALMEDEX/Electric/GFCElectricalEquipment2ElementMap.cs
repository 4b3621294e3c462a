/*
 * Writes each distinct electrical equipment entity once and reuses its index afterwards.
 * FindEdoElement looks the entity up in a static dictionary whose comparer matches name, class and
 * stander. It calls RevitWriter.WriteEntity only on a miss and stores the result. The cache is
 * shared by every caller until Clear empties it.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX.Electric
{
	class GfcElectricalEquipmentComparer : IEqualityComparer<NGfc2ElectricalEquipment>
	{

		public bool Equals(NGfc2ElectricalEquipment left, NGfc2ElectricalEquipment right)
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

		public int GetHashCode(NGfc2ElectricalEquipment obj)
		{
			// Every instance gets the same hash, so all keys share one bucket and matching rests
			// on Equals alone.
			return (-1);
		}
	}

	class GfcElectricalEquipment2ElementMap
	{

		static GfcElectricalEquipmentComparer gfcElectricalEquipmentComparer = new GfcElectricalEquipmentComparer();
		static Dictionary<NGfc2ElectricalEquipment, int> dicElectricalEquipment2Index = new Dictionary<NGfc2ElectricalEquipment, int>(gfcElectricalEquipmentComparer);

		public static int FindEdoElement(NGfc2Entity entity)
		{
			if (!(entity is NGfc2ElectricalEquipment))
			{
				return -1;
			}
			NGfc2ElectricalEquipment gfcEntity = entity as NGfc2ElectricalEquipment;
			if (dicElectricalEquipment2Index.ContainsKey(gfcEntity))
			{
				return dicElectricalEquipment2Index[gfcEntity];
			}
			else
			{
				int edoValue = RevitWriter.WriteEntity(gfcEntity);
				dicElectricalEquipment2Index.Add(gfcEntity, edoValue);
				return edoValue;
			}
		}

		public static void Clear()
		{
			dicElectricalEquipment2Index.Clear();
		}
	}
}
