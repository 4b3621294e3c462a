/*
 * Exports pipe accessories hosted on MEPCurveExtend elements as NGfc2FireAttachment entities and
 * writes each distinct one only once. createEntity fills the entity, and exportElement hands it to
 * GfcFireAttachmentEdo2ElementMap. That map returns the index of an earlier equal entity, or
 * writes the new one and keeps its index until Clear is called.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RevitGeometryUtil;

namespace RevitExport.GALMEDEX
{
    class GfcFireAttachmentComparer : IEqualityComparer<NGfc2FireAttachment>
    {
        public bool Equals(NGfc2FireAttachment left, NGfc2FireAttachment right)
        {
            // Two attachments match when name, class and stander agree. Owner, system type, link
            // type and elevation are not compared, so the first one written stands for all its
            // matches.
            if (left.getName() == right.getName() && left.getClass() == right.getClass()
                && left.getStander() == right.getStander()
                )
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(NGfc2FireAttachment obj)
        {
            // Every attachment hashes to the same value, so the dictionary decides matches by
            // Equals alone and checks stored entries one by one.
            return -1;
        }
    }


    class GfcFireAttachmentEdo2ElementMap
    {
        private static GfcFireAttachmentComparer comparer = new GfcFireAttachmentComparer();

        /// <summary>
        /// Static, so the cache is shared by every exporter instance and lasts until ClearEdoMap
        /// runs.
        /// </summary>
        private static Dictionary<NGfc2FireAttachment, int> dicFireAttachment2Index =
            new Dictionary<NGfc2FireAttachment, int>(comparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2FireAttachment))
            {
                return -1;
            }

            NGfc2FireAttachment fireAttachment = entity as NGfc2FireAttachment;
            if (dicFireAttachment2Index.ContainsKey(fireAttachment))
            {
                return dicFireAttachment2Index[fireAttachment];
            }
            else
            {
                int index = RevitWriter.WriteEntity(fireAttachment);
                dicFireAttachment2Index.Add(fireAttachment, index);
                return index;
            }
        }

        public static void Clear()
        {
            dicFireAttachment2Index.Clear();
        }
    }

    class GfcFireAttachmentExporter : GfcHostRelaionPointExporter
    {
        public override string NORMERIXType { get { return "Pipe Ancillaries(Fire)"; } }

        public GfcFireAttachmentExporter() : base()
        {

        }

        public GfcFireAttachmentExporter(MEPCurveExtend element, int host) : base(element, host)
        {

        }

        protected override NGfc2Entity createEntity(Element element)
        {
            NGfc2FireAttachment gfcFireAttachment = new NGfc2FireAttachment();
            gfcFireAttachment.setName(RevitWriter.WriteString(element.Name));
            gfcFireAttachment.setOwnerID(element.Id.IntegerValue);

            gfcFireAttachment.setDescription(RevitWriter.WriteString(""));
            string curSubType = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            if (! string.IsNullOrEmpty(curSubType))
            {
                gfcFireAttachment.setClass(RevitWriter.WriteString(curSubType));
            }
            else
            {
                gfcFireAttachment.setClass(RevitWriter.WriteString(element.Name));
            }

            // Nominal Diameter is read from the accessory itself. System and connection type come
            // from parent.Host and stay empty when there is no parent.
            string nominalDiameter = RevitPublicFun.GetParameterValueByName(element, "Nominal Diameter");
            gfcFireAttachment.setStander(RevitWriter.WriteString(nominalDiameter));

            string systemType = "";
            if (null != parent)
            {
                systemType = RevitPublicFun.GetParameterValueByName(parent.Host, "System Type");
            }

            gfcFireAttachment.setSystemType(RevitWriter.WriteString(systemType));

            string connectionType = "";
            if (null != parent)
            {
                connectionType = RevitPublicFun.GetParameterValueByName(parent.Host, "Connection Type");
            }

            gfcFireAttachment.setLinkType(RevitWriter.WriteString(connectionType));

            // The floor is looked up from the parent's Z, scaled by LinearScale and divided by
            // 1000, but the stored elevation uses the insertion point's Z. For example, a scaled
            // insertion height of 5.2 on a floor with structural elevation 4.5 gives 0.7.
            NGfc2Floor pFloor =NGFCFloorManager.FindFloorObject((this.GetParentZ(element)) * Revit2GFCModel.ProjectSetting.LinearScale / 1000);
            double pipeDevElev = (this.GetInsetPt(element).Z * Revit2GFCModel.ProjectSetting.LinearScale / 1000- pFloor.getStructuralElevation());
            gfcFireAttachment.setPipeDevElev(RevitWriter.WriteElev(pipeDevElev));

            return gfcFireAttachment;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcFireAttachmentEdo2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            GfcFireAttachmentEdo2ElementMap.Clear();
        }

    }
}
