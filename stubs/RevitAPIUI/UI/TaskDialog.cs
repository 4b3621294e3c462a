// Part of the stand-in for the host's API (Autodesk Revit).
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>The host's message box. Here it prints its title and text; with buttons it answers with the first one, the default.</summary>
    public class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            return Show(title, mainInstruction, TaskDialogCommonButtons.Close);
        }

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons)
        {
            TaskDialogResult result = buttons.HasFlag(TaskDialogCommonButtons.Ok) ? TaskDialogResult.Ok
                : buttons.HasFlag(TaskDialogCommonButtons.Yes) ? TaskDialogResult.Yes
                : buttons.HasFlag(TaskDialogCommonButtons.No) ? TaskDialogResult.No
                : buttons.HasFlag(TaskDialogCommonButtons.Cancel) ? TaskDialogResult.Cancel
                : buttons.HasFlag(TaskDialogCommonButtons.Retry) ? TaskDialogResult.Retry
                : TaskDialogResult.Close;
            Console.WriteLine("[TaskDialog] " + title + ": " + mainInstruction + (buttons == TaskDialogCommonButtons.Close ? "" : " [" + buttons + "] -> " + result));
            return result;
        }
    }
}
