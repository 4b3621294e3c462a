/*
 * Holds the details of one export problem: its content, a type string, a location flag, a
 * description and an integer element id. Compare checks whether two instances agree on all of
 * these.
 */
namespace Revit2GFCControls
{
    using System;

    public class GfcExportException:Exception
    {
        public string Content { get; set; }

        public string NORMERIXType { get; set; }

        public bool IsCanLocation { get; set; }

        public string Descript { get; set; }

        /// <summary>
        /// A plain int rather than a Revit ElementId, so it compares by value in Compare.
        /// </summary>
        public int ElementId { get; set; }

        public GfcExportException(string content, string normerixType, bool isCanLocation,string descript,int elementId)
        {
            this.Content = content;
            this.NORMERIXType = normerixType;
            this.IsCanLocation = !isCanLocation;
            this.Descript = descript;
            this.ElementId = elementId;  
        
        }
        /// <summary>
        /// Returns true only when all five fields are equal. The string comparisons use CompareTo,
        /// which is culture-sensitive, and a null Content, NORMERIXType or Descript on this
        /// instance throws.
        /// </summary>
        public bool Compare(GfcExportException exception)
        {
            if (this.Content.CompareTo(exception.Content)==0)
            {
                if (this.NORMERIXType.CompareTo(exception.NORMERIXType) == 0)
                {
                    // Both bools become "True" or "False", so this string test passes exactly when
                    // the two flags are equal.
                    if ((this.IsCanLocation.ToString()).CompareTo(exception.IsCanLocation.ToString()) == 0)
                    {
                        if (this.Descript.CompareTo(exception.Descript) == 0)
                        {
                            // Reaching true requires every earlier check to have passed; any
                            // mismatch falls through to false.
                            if (this.ElementId == exception.ElementId)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
