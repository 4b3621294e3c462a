/*
 * Static slots, one per ribbon command, each holding a ribbon item and a flag in a ControlData, so
 * any code can reach a command's control; every slot is null until it is assigned.
 */
using Autodesk.Revit.UI;

namespace Revit2GFCModel
{
    public class ControlData
    {
        public RibbonItem Item = null;
        public bool IsSetted = false;
    }
    public class MenuData
    {
        public static ControlData ProjectSetBtn { get; set; }
        public static ControlData ExportBtn { get; set; }
        public static ControlData ModelCheckBtn { get; set; }
        public static ControlData ElementVisibilityBtn { get; set; }
        public static ControlData ExportReport { get; set; }
        public static ControlData ExportReport1 { get; set; }
        public static ControlData ExportReport2 { get; set; }
        public static ControlData ExportReport3 { get; set; }
    }
}
