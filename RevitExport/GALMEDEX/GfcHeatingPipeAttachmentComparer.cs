/*
 * Treats two heating pipe attachments as equal when their name, class and standard values match.
 * Every instance returns hash -1, so dictionary lookups compare keys through Equals.
 */
using System.Collections.Generic;
namespace RevitExport.GALMEDEX
{
    class GfcHeatingPipeAttachmentComparer : IEqualityComparer<NGfc2HeatingPipeAttachment>
    {
        public bool Equals(NGfc2HeatingPipeAttachment left, NGfc2HeatingPipeAttachment right)
        {
            if (left.getName() == right.getName() && left.getClass() == right.getClass()
                && left.getStander() == right.getStander())
                return true;
            else
                return false;
        }

        public int GetHashCode(NGfc2HeatingPipeAttachment obj)
        {
            return -1;
        }
    }
}
