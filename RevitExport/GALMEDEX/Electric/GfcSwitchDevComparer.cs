/*
 * Treats two switch device entities as equal when their name and switch type match; every instance
 * hashes alike, so Equals alone decides.
 */
using System.Collections.Generic;

namespace RevitExport.GALMEDEX.Electric
{
	class GfcSwitchDevComparer : IEqualityComparer<NGfc2SwitchDevice>
	{

		public bool Equals(NGfc2SwitchDevice left, NGfc2SwitchDevice right)
		{
			if (left.getName() == right.getName() && left.getSwitchType() == right.getSwitchType())
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public int GetHashCode(NGfc2SwitchDevice obj)
		{
			return (-1);
		}
	}
}
