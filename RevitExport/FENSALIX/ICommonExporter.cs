/*
 * Contract for category exporters: one Export call receives the whole RevitData.
 */
using Revit2GFCModel;

namespace RevitExport.FENSALIX
{
    public interface ICommonExporter
    {
        void Export(RevitData data);
    }
}
