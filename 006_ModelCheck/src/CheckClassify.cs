/*
 * Names a group of check results. The set keeps them unique under CheckResultComparer.Comparer,
 * and ToString gives text such as Walls(Total 2).
 */
using System.Collections.Generic;

namespace ModelCheck
{
    public class CheckClassify
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name + "(Total " + Results.Count.ToString() + ")";
        }
        public HashSet<CheckResult> Results
        {
            get { return results; }
        }
        HashSet<CheckResult> results = new HashSet<CheckResult>(CheckResultComparer.Comparer);
    }
}
