/*
 * Compares tags by name, id and system type name for hashed collections, hashing on the id alone.
 */
using System.Collections.Generic;

namespace Revit2GFCModel
{
	public class FamilyTagComparer : IEqualityComparer<FamilyTag>
	{
		public static FamilyTagComparer Comparer = new FamilyTagComparer();

		public bool Equals(FamilyTag x, FamilyTag y)
		{
			if (x.Name.Equals(y.Name) && x.ID == y.ID && x.SystemTypeName.Equals(y.SystemTypeName))
				return true;

			return false;
		}

		/// <summary>
		/// Equal tags always share an id, so the id is a consistent hash.
		/// </summary>
		public int GetHashCode(FamilyTag obj)
		{
			return obj.ID;
		}
	}
}
