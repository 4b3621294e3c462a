/*
 * Wraps a CheckKind with the description and display text that CheckKindUtil gives for it, and
 * turns a list of integer codes into such wrappers.
 */
using System.Collections.Generic;

namespace ModelCheck
{
    public class CheckContent
    {
        public CheckContent(CheckKind kind)
        {
            this.CheckKind = kind;
            Descript = CheckKindUtil.ToDescript(kind);
            Content = CheckKindUtil.ToString(kind);
        }

        public static List<CheckContent> CreateContents(IEnumerable<int> kinds)
        {
            List<CheckContent> contents = new List<CheckContent>();
            foreach (var k in kinds)
            {
                // Codes outside 0 to 18 are dropped without error; for input {3, 19, -1} only the
                // content for kind 3 is returned.
                if (k >= 0 && k <= 18)
                {
                    contents.Add(new CheckContent((CheckKind)k));
                }
            }
            return contents;
        }

        public CheckKind CheckKind { get; set; }
        public string Descript { get; set; }
        public string Content { get; set; }
    }
}
