namespace Revit2GFCControls.NavigationPage
{
    /// <summary>
    /// Element conversion page of the MEP product (GQI). A type row may show its system type after
    /// the name, as "Name(System)"; renaming keeps that part.
    /// </summary>
    public class Step2_GQI : Step2
    {
        /// <summary>
        /// The row text without its trailing "(...)": "Pipe(Hot)" gives "Pipe".
        /// </summary>
        public string GetOriginalName(string text)
        {
            return text.Substring(0, text.Length - GetPosfix(text).Length);
        }

        /// <summary>
        /// The trailing "(...)" of the row text, or "" when there is none.
        /// </summary>
        public string GetPosfix(string text)
        {
            int index = text.LastIndexOf('(');
            if (index <= 0 || !text.EndsWith(")"))
            {
                return "";
            }
            return text.Substring(index);
        }
    }
}
