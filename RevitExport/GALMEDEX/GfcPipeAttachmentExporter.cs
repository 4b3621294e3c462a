/*
 * Exports pipe accessories as NGfc2PipeAttachment entities and writes each distinct one only once.
 * createEntity fills name, class, nominal diameter, link type, the system type of the parent's
 * host, and an elevation relative to the floor found at the parent's height. exportElement passes
 * the entity to a static map, which returns the index of an earlier equal entity or writes this
 * one and records it. Equality means the same name, class and stander. The map keeps its entries
 * across exports until ClearEdoMap empties it.
 */
namespace RevitExport.GALMEDEX
{
    using System;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;
    using braletor.objectbufnet;

    internal class GfcPipeAttachmentComparer : IEqualityComparer<NGfc2PipeAttachment>
    {
        //需要重写的方法分别是Equals，GetHashCode
        public bool Equals(NGfc2PipeAttachment left, NGfc2PipeAttachment right)
        {
            //当返回true的时候视为一个相同对象
            if (left.getName() == right.getName() && left.getClass() == right.getClass()
                &&
                left.getStander() == right.getStander())
                return true;
            else
                return false;
        }

        /// <summary>
        /// Every entity hashes to -1, so all keys share one bucket and the dictionary decides
        /// matches through Equals alone.
        /// </summary>
        public int GetHashCode(NGfc2PipeAttachment obj)
        {
            return -1;
        }
    }

    internal class GfcAttachmentEdo2ElementMap
    {
        private readonly static GfcPipeAttachmentComparer gfcPipeAttachmentComparer = new GfcPipeAttachmentComparer();
        /// <summary>
        /// Static, so the map is shared by every exporter instance and survives between exports
        /// until Clear runs.
        /// </summary>
        private static Dictionary<NGfc2PipeAttachment, int> dicPipeAttachment2Index = new Dictionary<NGfc2PipeAttachment, int>(gfcPipeAttachmentComparer);

        public static int FindEdoElement(NGfc2Entity entity)
        {
            if (!(entity is NGfc2PipeAttachment))
                return -1;

            NGfc2PipeAttachment dEntity = entity as NGfc2PipeAttachment;
            // An entity equal under the comparer gets the first one's index; its own owner ID,
            // system type and elevation are not written.
            if (dicPipeAttachment2Index.ContainsKey(dEntity))
                return dicPipeAttachment2Index[dEntity];

            int index = RevitWriter.WriteEntity(dEntity);
            dicPipeAttachment2Index.Add(dEntity, index);
            return index;
        }

        public static void Clear()
        {
            dicPipeAttachment2Index.Clear();
        }
    }

    internal class GfcPipeAttachmentExporter : GfcHostRelaionPointExporter
    {
        public override string NORMERIXType
        {
            get
            {
                return "Pipe Ancillaries(PS)";
            }
        }

        public GfcPipeAttachmentExporter()
        {
        }

        public GfcPipeAttachmentExporter(MEPCurveExtend element, int host)
            : base(element, host)
        {
        }

        protected override NGfc2Entity createEntity(Element element)
        {
            if (element == null)
                return null;

            NGfc2PipeAttachment pipe = new NGfc2PipeAttachment();
            pipe.setName(RevitWriter.WriteString(element.Name));
            pipe.setOwnerID(element.Id.IntegerValue);
            pipe.setDescription(RevitWriter.WriteString(""));

            // Class is the sub-type found for the element, or the element name when that comes
            // back null or empty.
            string sClass = GfcEntityExporter.GetSubNormerixType(GfcExporter.CurData, element);
            if (!string.IsNullOrEmpty(sClass))
            {
                pipe.setClass(RevitWriter.WriteString(sClass));
            }
            else
            {
                pipe.setClass(RevitWriter.WriteString(element.Name));
            }

            string sStander = RevitPublicFun.GetParameterValueByName(element, "Nominal Diameter");
            pipe.setStander(RevitWriter.WriteString(sStander));

            string sSystemType = "";
            if (this.parent != null)
            {
                // System type comes from the parent's host element; with no parent an empty string
                // is written.
                sSystemType = RevitPublicFun.GetParameterValueByName(this.parent.Host, "System Type");
            }
            pipe.setSystemType(RevitWriter.WriteString(sSystemType));
            pipe.setLinkType(RevitWriter.WriteString(GfcEntityExporter.FindString(element.Name, 1)));
            //管道地上埋地属性有问题
            NGfc2Floor mFloor = NGFCFloorManager.FindFloorObject(this.GetParentZ(element) * 0.3048, false);
            // The insertion Z is scaled by LinearScale and divided by 1000. The structural
            // elevation of the floor found at the parent's lower Z is then subtracted, giving a
            // height relative to that floor.
            double fElevation = this.GetInsetPt(element).Z * Revit2GFCModel.ProjectSetting.LinearScale / 1000 - mFloor.getStructuralElevation();
            pipe.setPipeDevElev(RevitWriter.WriteElev(fElevation));
            return pipe;
        }

        protected override int exportElement(NGfc2Entity entity)
        {
            return GfcAttachmentEdo2ElementMap.FindEdoElement(entity);
        }

        public override void ClearEdoMap()
        {
            GfcAttachmentEdo2ElementMap.Clear();
        }
    }
}
