/*
 * Writes each distinct heating pipe attachment once and returns the stored index for later equal
 * ones. Equality is judged by GfcHeatingPipeAttachmentComparer. The static dictionary keeps
 * entries across exporter instances until Clear runs.
 */
using System.Collections.Generic;
using Revit2GFCModel;
namespace RevitExport.GALMEDEX
{
    /// <summary>
    /// 暖通管道附件MAP
    /// </summary>
    class GfcHeatingPipeAttachmentEdo2ElementMap
    {
        static GfcHeatingPipeAttachmentComparer comparer = new GfcHeatingPipeAttachmentComparer();
        readonly static Dictionary<NGfc2HeatingPipeAttachment, int> dicHPAttach = new Dictionary<NGfc2HeatingPipeAttachment, int>(comparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            // Returns -1 for any entity of a different type.
            if (!(entity is NGfc2HeatingPipeAttachment))
                return -1;
            NGfc2HeatingPipeAttachment gfcHPAttach = entity as NGfc2HeatingPipeAttachment;
                
            // An equal attachment already written reuses its index, and nothing new is written.
            if (dicHPAttach.ContainsKey(gfcHPAttach))
                return dicHPAttach[gfcHPAttach];
            // First occurrence: written once and cached.
            int entityIndex = RevitWriter.WriteEntity(gfcHPAttach);
            dicHPAttach.Add(gfcHPAttach, entityIndex);
            return entityIndex;
        }

        public static void Clear()
        {
            dicHPAttach.Clear();
        }
    }
}
