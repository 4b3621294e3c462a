/*
 * Entry points that set up global state from a path and start the Revit controller on a document;
 * CommandInit runs both steps, DocumnetInit only the second.
 */
using Autodesk.Revit.DB;
using Revit2GFCCore;
using Revit2GFCModel;

namespace Revit2GFCControls
{
    public class Revit2GFCControlsAPI
    {
        /// <summary>
        /// Global setup runs before the document start, and DocumnetInit is called with save left
        /// at its default of true.
        /// </summary>
        public static void CommandInit(string path, Document doc)
        {
            Global.Current().Init(path);
            DocumnetInit(doc);
        }

        public static void DocumnetInit(Document document, bool save = true)
        {
            RevitController.Start(document, save);
        }
    }
}
