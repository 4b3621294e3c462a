/*
 * Identifies a Revit element by its document id and integer element id, with value equality so it
 * can key dictionaries and sets. The constructors taking monitor, draw or cache objects copy the
 * pair only when the source is non-null (and, for the first two, valid); otherwise both parts stay
 * 0. UniqueIdentifierComparer gives the same equality to collections that take an explicit
 * comparer.
 */
using System;
using System.Collections.Generic;
using RevitAnalyzer.RevitMonitor.Entity;
using RevitAnalyzer.RevitConverter.Entity;

namespace RevitAnalyzer.CommonEntity
{
    public class UniqueIdentifier
    {
        public Int32 DocId { set; get; }
        public Int32 RevitElementId { set; get; }


        public UniqueIdentifier(Int32 docId, Int32 elementId)
        {
            DocId = docId;
            RevitElementId = elementId;
        }

        public UniqueIdentifier(GMonitorObject monitorObj)
        {
            if (monitorObj != null && monitorObj.CurObj.IsValid())
            {
                DocId = monitorObj.CurObj.DocId;
                RevitElementId = monitorObj.CurObj.RvtEle.Id.IntegerValue;
            }
        }

        public UniqueIdentifier(GDrawObject drawObj)
        {
            if( drawObj != null && drawObj.Origin.IsValid() )
            {
                DocId = drawObj.Origin.DocId;
                RevitElementId = drawObj.Origin.RvtEle.Id.IntegerValue;
            }
        }

        public UniqueIdentifier(GCacheObject cacheObj)
        {
            if (cacheObj != null)
            {
                DocId = cacheObj.DocId;
                RevitElementId = cacheObj.RvtEle.Id.IntegerValue;
            }
        }

        /// <summary>
        /// Returns false only when both parts are zero or negative, so an identifier built from a
        /// rejected source counts as invalid.
        /// </summary>
        public bool IsValid()
        {
            if(DocId <= 0 && RevitElementId <= 0)
            {
                return false;
            }
            return true;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (!(obj is UniqueIdentifier))
            {
                return false;
            }
            UniqueIdentifier other = obj as UniqueIdentifier;
            if (DocId == other.DocId && RevitElementId == other.RevitElementId)
            {
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return String.Format("{0}_{1}", DocId, RevitElementId);
        }

        /// <summary>
        /// Uses the product of the two parts, so equal identifiers always hash alike; for example,
        /// DocId 3 with element 10 hashes to 30.
        /// </summary>
        public override int GetHashCode()
        {
            return DocId * RevitElementId;
        }
    }

    public class UniqueIdentifierComparer : IEqualityComparer<UniqueIdentifier>
    {
        public static UniqueIdentifierComparer Comparer = new UniqueIdentifierComparer();
        public bool Equals(UniqueIdentifier x, UniqueIdentifier y)
        {
            if (x == null || y == null)
            {
                // Two nulls are equal; a null and a non-null are not.
                return x == null && y == null;
            }
            else if (x.Equals(y))
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(UniqueIdentifier obj)
        {
            // Returns -1 for null; otherwise it uses the same product as
            // UniqueIdentifier.GetHashCode, keeping both hashes consistent.
            if (obj == null)
            {
                return -1;
            }
            return obj.RevitElementId * obj.DocId;
        }
    }
}
