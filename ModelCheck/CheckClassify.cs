/*
 * Holds a named group of check results in a set that collapses equal results through
 * CheckResultComparer, and formats as the name followed by the group's count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelCheck
{
    public class CheckClassify
    {
        private HashSet<CheckResult> results = new HashSet<CheckResult>(CheckResultComparer.Comparer);
        public string Name { get; set; }

        public override string ToString()
        {
            return String.Format("{0}(共{1}个)", Name, Results.Count);
        }
        public HashSet<CheckResult> Results
        {
            get { return results; }
        }
    }
}
