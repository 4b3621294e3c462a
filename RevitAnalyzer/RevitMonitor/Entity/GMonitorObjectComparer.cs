/*
 * Equality comparer that treats two GMonitorObject instances as the same when the UniqueIdentifier
 * values returned by GetIdentify are equal, for use with hashed collections and LINQ set
 * operations. A shared instance is exposed through the static Comparer field; it holds no state.
 */
using RevitAnalyzer.CommonEntity;
using System.Collections.Generic;

namespace RevitAnalyzer.RevitMonitor.Entity
{
    public class GMonitorObjectComparer : IEqualityComparer<GMonitorObject>
    {
        public static GMonitorObjectComparer Comparer = new GMonitorObjectComparer();

        /// <summary>
        /// Neither argument is checked for null, so a null x or y throws a NullReferenceException
        /// when GetIdentify is called.
        /// </summary>
        public bool Equals(GMonitorObject x, GMonitorObject y)
        {
            UniqueIdentifier xIdentify = x.GetIdentify();

            UniqueIdentifier yIdentify = y.GetIdentify();

            return xIdentify.Equals(yIdentify);
        }

        public int GetHashCode(GMonitorObject obj)
        {
            UniqueIdentifier identify = obj.GetIdentify();

            // The hash is the product of the two ids; for example, DocId 3 with element id 100
            // gives 300. In the default unchecked context a large product wraps around instead of
            // throwing.
            return identify.DocId * identify.RevitElementId;
        }
    }
}
