/*
 * Holds how one element is converted: its original material, target category and type, concrete
 * grade, and whether it is converted at all.
 */
namespace Revit2GFCModel
{
	public class ElementTransInfo
	{
		public string OriginalMaterial { get; set; }
		public string NormerixCategory { get; set; }
		public string NormerixType { get; set; }
		public string ConcGrade { get; set; }
		public bool IsTrans { get; set; }

		public ElementTransInfo()
		{
		}

		/// <summary>
		/// Copies every field from info, which must not be null.
		/// </summary>
		public ElementTransInfo(ElementTransInfo info)
		{
			OriginalMaterial = info.OriginalMaterial;
			NormerixCategory = info.NormerixCategory;
			NormerixType = info.NormerixType;
			ConcGrade = info.ConcGrade;
			IsTrans = info.IsTrans;
		}
	}

}
