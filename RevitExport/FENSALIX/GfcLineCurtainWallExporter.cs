/*
 * Exports a straight curtain wall from an assigned WallExtend and then its openings. createElement
 * writes an empty material string, thickness, axis offset, four corner elevations as text, and an
 * inner/outer flag with the matching OutFlag. finalize exports the extend's split openings through
 * point-opening exporters. It then exports the doors, windows and wall holes recorded as attached
 * to this wall, removing each exported one from the shared WallRelationShipCenter table entry.
 * Finally it nests all collected child ids under the first id in m_EdoIds.
 */
namespace RevitExport.FENSALIX
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using Revit2GFCModel.Floor;
    using Revit2GFCOperation;
    using RevitExport.FENSALIX.Beam;
    using RevitExport.FENSALIX.ModelWraper;

    /// <summary>
    /// 带线条的幕墙 
    /// </summary>
    public class GfcLineCurtainWallExporter : GfcNomalWallExporter<GfcLineCurtainWall, NGfc2LineShape>
    {
        public GfcLineCurtainWallExporter(GfcModelExporter exporter)
            : base(exporter)
        { 
        }

        protected override void createElement(Element elem, GFloor gFloor)
        {
            WallExtend extend = this.Extend;
            // Without Extend there are no corner points or curve to write, so export stops with an
            // exception.
            if (extend == null)
            {
                throw new InvalidOperationException("创建幕墙构件失败!");
            }

            m_GfcElement.setMaterial(GfcCommonExporter.ExportString(m_ModelExporter.Writer, string.Empty));

            double thickness = 0.0;
            WallType wallType = elem.Document.GetElement(elem.GetTypeId()) as WallType;
            // Family instances take the extend's thickness and walls with a WallType take the type
            // width; anything else keeps 0.
            if (elem is FamilyInstance)
            {
                thickness = extend.Thickness;
            }
            else if (wallType != null)
            {
                thickness = wallType.Width;
            }

            m_GfcElement.setThickness(Convert.ToInt32(thickness * ExportUtils.MMSCALE));
            // Unlike the thickness, the offset is not rounded: a scaled thickness of 245.4 is
            // written as 245 for thickness and 122.7 for offset.
            m_GfcElement.setAxisOffset(thickness * ExportUtils.MMSCALE / 2);

            // These elevations are absolute Z values scaled by MSCALE and written as strings via
            // Convert.ToString; no floor elevation is subtracted.
            m_GfcElement.setEndPtBtmElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, Convert.ToString(extend.PtEndBottom.Z * ExportUtils.MSCALE)));
            m_GfcElement.setEndPtTopElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, Convert.ToString(extend.PtEndTop.Z * ExportUtils.MSCALE)));
            m_GfcElement.setStartPtBtmElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, Convert.ToString(extend.PtStBottom.Z * ExportUtils.MSCALE)));
            m_GfcElement.setStartPtTopElev(GfcCommonExporter.ExportString(m_ModelExporter.Writer, Convert.ToString(extend.PtStTop.Z * ExportUtils.MSCALE)));

            // A non-WallType leaves the flag unset and OutFlag unchanged.
            if (wallType != null)
            {
                // 获取墙位置（内、外）
                int wallFunc = wallType.get_Parameter(BuiltInParameter.FUNCTION_PARAM).AsInteger();
                // Function values 0 and 5 map to the inner flag; every other value maps to outer.
                if (wallFunc == 0 || wallFunc == 5)
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Inner);
                    // OutFlag follows the written flag: false for inner walls and true for outer
                    // ones.
                    this.OutFlag = false;
                }
                else
                {
                    m_GfcElement.setInnerOuterFlag(NGfc2InnerOuterFlag.NGfc2InnerOuterFlag_Outter);
                    this.OutFlag = true;
                }
            }
        }

        protected override void finalize(Element element)
        {
            GfcPointOpeningExporter openingExporter;
            // Each split opening gets its own exporter bound to this floor and the decorate info,
            // and the ids it returns are added to children.
            foreach (SplitOpening opening in Extend.Openings)
            {
                openingExporter = new GfcPointOpeningExporter(m_ModelExporter);
                openingExporter.SplitOpening = opening;
                openingExporter.SetFloor(m_Floor, null);
                openingExporter.SetWallInfo(m_WallDecorateInfo);
                this.children.AddRange(openingExporter.Export(element));
            }

            Revit2GFCModel.RevitData curRvtData;
            List<Element> filteredElements;
            string gldType;
            // A wall with no entry in the attachment table goes straight to the nesting step.
            if (WallRelationShipCenter.Instance().WallAttchElementTable.ContainsKey(element.UniqueId))
            {
                // list is the object read here, and the table entry is later replaced with new
                // lists rather than changed in place, so this loop still visits every originally
                // attached uid.
                IList<string> list = WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId];
                HashSet<string> hashSet;
                foreach (string uid in list)
                {
                    curRvtData = Revit2GFCCore.RevitController.GetRevitData(m_ModelExporter.ListData, uid);
                    if (curRvtData == null)
                    {
                        continue;
                    }

                    // An attached element is exported only if its data source is found, it
                    // resolves to a valid element, and it is among that source's door ("门"),
                    // window ("窗") or wall-hole ("墙洞") elements.
                    filteredElements = curRvtData.FilterElementByGLDType(new string[] { "门", "窗", "墙洞" });
                    Element curEle = curRvtData.Document.GetElement(uid);
                    if (curEle == null || !curEle.IsValidObject)
                    {
                        continue;
                    }

                    if (!filteredElements.Any(elem => { return elem != null && elem.IsValidObject && elem.UniqueId == curEle.UniqueId; }))
                    {
                        continue;
                    }

                    gldType = curRvtData.GetGLDType(curEle);
                    switch (gldType)
                    {
                        case "门":
                            // Inside the switch, continue moves on to the next attached uid, and
                            // an opening that cannot be exported stays in the table.
                            if (!this.opening_CanBeExport(curEle))
                            {
                                continue;
                            }

                            // Rebuilding the entry through a HashSet removes this uid and also
                            // drops any duplicates; the rebuilt list takes the set's order, not
                            // the original order.
                            hashSet = new HashSet<string>();
                            hashSet.UnionWith(WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId]);
                            if (hashSet.Contains(curEle.UniqueId))
                            {
                                hashSet.Remove(curEle.UniqueId);
                            }

                            WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId] = hashSet.ToList();
                            this.ExportDoor(curEle);
                            break;
                        case "窗":
                            if (!this.opening_CanBeExport(curEle))
                            {
                                continue;
                            }

                            hashSet = new HashSet<string>();
                            hashSet.UnionWith(WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId]);
                            if (hashSet.Contains(curEle.UniqueId))
                            {
                                hashSet.Remove(curEle.UniqueId);
                            }

                            WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId] = hashSet.ToList();
                            this.ExportWindow(curEle);
                            break;
                        case "墙洞":
                            // Wall holes follow the same rule with an if instead of continue; in
                            // both forms a non-exportable item stays in the table.
                            if (this.opening_CanBeExport(curEle))
                            {
                                hashSet = new HashSet<string>();
                                hashSet.UnionWith(WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId]);
                                if (hashSet.Contains(curEle.UniqueId))
                                {
                                    hashSet.Remove(curEle.UniqueId);
                                }

                                WallRelationShipCenter.Instance().WallAttchElementTable[element.UniqueId] = hashSet.ToList();
                                this.ExportOpening(curEle);
                            }

                            break;
                        default:
                            continue;
                    }
                }
            }

            // The nest relation is written only when there are children and at least one element
            // id, and every child is related to m_EdoIds[0] alone.
            if (children.Count > 0 && m_EdoIds.Count > 0)
            {
                NGfc2RelNests relNests = new NGfc2RelNests();
                relNests.setRelatingObject(m_EdoIds[0]);
                foreach (int key in this.children)
                {
                    relNests.addRelatedObjects(key);
                }

                m_ModelExporter.Writer.WriteEntity(relNests);
            }
        }
    }
}
