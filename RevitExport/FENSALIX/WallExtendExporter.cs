/*
 * Sends one Revit wall to the exporter that matches its GLD type and section type. Export first
 * asks WallExporter for extended wall pieces and passes each to exportExtend. When none are found
 * it uses split pieces instead, expanding parallel splits into extends and sending other splits to
 * exportExtendSolid. exportExtend chooses between irregular-section and normal exporters for
 * masonry, shear and curtain walls, and exportExtendSolid hands the split solids to a solid
 * exporter of the same type. Each chosen exporter writes through the shared GfcModelExporter.
 */
namespace RevitExport.FENSALIX
{
    using System.Collections.Generic;

    using Autodesk.Revit.DB;

    using Revit2GFCModel;

    using Revit2GFCOperation;

    using Revit2GFCCore;

    /// <summary>
    /// The wall extend exporter.
    /// </summary>
    public class WallExtendExporter : IGfcExporter
    {
        /// <summary>
        /// The m_ model exporter.
        /// </summary>
        protected GfcModelExporter m_ModelExporter;

        /// <summary>
        /// Gets or sets the attach property.
        /// </summary>
        public object AttachProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WallExtendExporter"/> class.
        /// </summary>
        /// <param name="modelExporter">
        /// The model exporter.
        /// </param>
        public WallExtendExporter(GfcModelExporter modelExporter)
        {
            // This model exporter is passed to every per-wall exporter created below and supplies
            // the writer and the lookup data.
            m_ModelExporter = modelExporter;
        }

        /// <summary>
        /// The export.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <returns>
        /// The System.Collections.Generic.List`1[T -&gt; System.Int32].
        /// </returns>
        public List<int> Export(Element element)
        {
            List<int> result = new List<int>();
            // A null element yields an empty list and nothing is written.
            if (element == null)
            {
                return result;
            }

            // A null result, not an empty one, selects the split path; an empty non-null
            // collection exports nothing.
            var wallExtends = WallExporter.FindWallExtend(element);
            if (wallExtends != null)
            {
                // 对墙进行延伸计算
                foreach (var item in wallExtends)
                {
                    this.exportExtend(item);
                }
            }
            else
            {
                // 对墙进行切割计算
                var spSpWallExtends = WallExporter.FindSplitWallExtend(element);
                // A parallel split is expanded into several WallExtends and exported like extended
                // pieces; any other split is exported as solids.
                foreach (var item in spSpWallExtends)
                {
                    if (item is SplitParaWallExtend)
                    {
                        SplitParaWallExtend para = item as SplitParaWallExtend;
                        // GenerateWallExtend turns one parallel split into a set of WallExtends,
                        // and each one is exported through its own exporter.
                        var paraWallExtends = para.GenerateWallExtend();
                        foreach (var paraWallExtend in paraWallExtends) 
                        {
                            this.exportExtend(paraWallExtend);
                        }
                    }
                    else
                    {
                        this.exportExtendSolid(item);
                    }
                }
            }

            // This method adds no ids to result, so callers receive the list as it was created.
            return result;
        }

        /// <summary>
        /// The export extend.
        /// </summary>
        /// <param name="temp">
        /// The temp.
        /// </param>
        private void exportExtend(WallExtend temp)
        {
            Element element = temp.Wall;
            // The data source is looked up by the wall's UniqueId, and it supplies the GLD type
            // string.
            RevitData curRvtData = RevitController.GetRevitData(m_ModelExporter.ListData, element.UniqueId);

            //wall构件
            string gldType = curRvtData.GetGLDType(element);
            // Masonry ("砌体墙"), shear ("剪力墙") and curtain ("幕墙") walls are exported and any other
            // type is skipped. Within each type, the AbnormitySectionWall section type selects the
            // irregular-section exporter.
            switch (gldType)
            {
                case "砌体墙":
                    if (temp.SectionType == (int)WallSectionType.AbnormitySectionWall)
                    {
                        // Each piece gets a new exporter, so per-piece state such as Extend is
                        // never shared between pieces.
                        GfcBrickAbnormityWallExporter abnormityExporter = new GfcBrickAbnormityWallExporter(m_ModelExporter);
                        abnormityExporter.Extend = temp;
                        abnormityExporter.Export(element);
                    }
                    else
                    {
                        GfcBrickNormalWallExporter normalExporter = new GfcBrickNormalWallExporter(m_ModelExporter);
                        normalExporter.Extend = temp;
                        normalExporter.Export(element);
                    }

                    break;
                case "剪力墙":
                    if (temp.SectionType == (int)WallSectionType.AbnormitySectionWall)
                    {
                        GfcForceAbnormityWallExporter abnormityExporter = new GfcForceAbnormityWallExporter(m_ModelExporter);
                        abnormityExporter.Extend = temp;
                        abnormityExporter.Export(element);
                    }
                    else
                    {
                        GfcForceNormalWallExporter normalExporter = new GfcForceNormalWallExporter(m_ModelExporter);
                        normalExporter.Extend = temp;
                        normalExporter.Export(element);
                    }

                    break;
                case "幕墙":
                    {
                        // The irregular curtain wall exporter is not given the extend; only the
                        // normal one receives it.
                        if (temp.SectionType == (int)WallSectionType.AbnormitySectionWall)
                        {
                            GfcCurtainWallExporter abnormityExporter =
                                new GfcCurtainWallExporter(m_ModelExporter);
                            abnormityExporter.Export(element);
                        }
                        else
                        {
                            GfcLineCurtainWallExporter normalExporter = new GfcLineCurtainWallExporter(m_ModelExporter);
                            normalExporter.Extend = temp;
                            normalExporter.Export(element);
                        }
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The export extend solid.
        /// </summary>
        /// <param name="temp">
        /// The temp.
        /// </param>
        private void exportExtendSolid(SplitWallExtend temp)
        {
            Element element = temp.Wall;

            //wall构件

            RevitData curRvtData = RevitController.GetRevitData(m_ModelExporter.ListData, element.UniqueId);

            string gldType = curRvtData.GetGLDType(element);
            // Solid pieces use the same three GLD types, and the split bodies are handed over
            // through SplitSolids; any other type writes nothing.
            switch (gldType)
            {
                case "砌体墙":
                    {
                        GfcBrickWallExporter solidExporter =
                            new GfcBrickWallExporter(m_ModelExporter);
                        solidExporter.SplitSolids = temp.Bodys;
                        solidExporter.Export(element);
                    }

                    break;
                case "剪力墙":
                    {
                        GfcForceWallExporter solidExporter =
                            new GfcForceWallExporter(m_ModelExporter);
                        solidExporter.SplitSolids = temp.Bodys;
                        solidExporter.Export(element);
                    }

                    break;
                case "幕墙":
                    {
                        GfcCurtainWallExporter solidExporter =
                            new GfcCurtainWallExporter(m_ModelExporter);
                        solidExporter.SplitSolids = temp.Bodys;
                        solidExporter.Export(element);
                    }

                    break;
            }
        }
    }
}
