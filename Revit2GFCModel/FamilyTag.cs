/*
 * Identifies a type by name, id and system type name; the default tag has empty names and id -1.
 */
namespace Revit2GFCModel
{
	/// <summary>
	/// 类型定位标记：family name and type name
	/// </summary>
	public class FamilyTag
	{
		public FamilyTag()
		{
			Name = "";
			ID = -1;
			SystemTypeName = "";
		}
		public FamilyTag(string name, int id)
		{
			Name = name;
			ID = id;
			SystemTypeName = "";
		}
		public FamilyTag(string name, int id, string systemTypeName)
		{
			Name = name;
			ID = id;
			SystemTypeName = systemTypeName;
		}

		public string Name { get; set; }
		public int ID { get; set; }
		public string SystemTypeName { get; set; }

		/// <summary>
		/// For example, name "Wall" with id 5 gives "Wall-5", and with system type "Basic" gives
		/// "Wall-5-Basic".
		/// </summary>
		public override string ToString()
		{
			if (string.IsNullOrEmpty(SystemTypeName))
			{
				return this.Name + "-" + this.ID.ToString();
			}
			else
				return this.Name + "-" + this.ID.ToString() + "-" + this.SystemTypeName;
		}
		/// <summary>
		/// Ignores SystemTypeName, unlike Equals, so tags that differ only there still count as
		/// almost equal.
		/// </summary>
		public bool AlmostEqual(FamilyTag tag)
		{
			if (tag == null)
				return false;

			if (this.Name == tag.Name && this.ID == tag.ID)
				return true;

			return false;
		}
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (!(obj is FamilyTag))
				return false;
			FamilyTag tag = obj as FamilyTag;
			// All three fields must match, with ordinal string equality, where null equals only
			// null.
			if (this.Name == tag.Name && this.ID == tag.ID && this.SystemTypeName == tag.SystemTypeName)
				return true;

			return false;
		}
	}
}
