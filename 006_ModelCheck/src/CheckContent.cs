/*
 * Turns integer kind codes into CheckContent entries, each carrying the kind with its description
 * and content text from CheckKindUtil. Codes outside 0 to 18 are dropped, so {3, 19, -1} yields
 * one entry for kind 3. Duplicate codes are kept.
 */
using System.Collections.Generic;

namespace ModelCheck
{
    public class CheckContent
    {
        public static List<CheckContent> CreateContents(IEnumerable<int> kinds)
        {
            List<CheckContent> list = new List<CheckContent>();
            foreach (int kind in kinds)
            {
                if (kind >= 0 && kind <= 18)
                {
                    list.Add(new CheckContent((CheckKind)kind));
                }
            }

            return list;
        }
        public CheckContent(CheckKind kind)
        {
            CheckKind = kind;
            Descript = CheckKindUtil.ToDescript(kind);
            Content = CheckKindUtil.ToString(kind);
        }
        public CheckKind CheckKind { get; set; }
        public string Descript { get; set; }
        public string Content { get; set; }
    }
}
