// Stands in for the CAD host (Autodesk Revit) starting the add-in: the host's part and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    /// <summary>
    /// mono RevitHost.exe MODEL.json [BUTTON-NAME ...]
    /// Reads Revit2GFC.addin (searched upward from this exe's folder), starts each application it
    /// names, opens the model, prints the ribbon, then presses each named button (or runs the
    /// external command of that full class name) and prints its Result and message. The
    /// applications are shut down at the end.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: mono RevitHost.exe MODEL.json [BUTTON-NAME ...]");
                return 2;
            }
            string manifest = FindManifest(AppDomain.CurrentDomain.BaseDirectory);
            if (manifest == null)
            {
                Console.WriteLine("Revit2GFC.addin not found above " + AppDomain.CurrentDomain.BaseDirectory);
                return 2;
            }
            Console.WriteLine("Manifest: " + manifest);
            XElement addIns = XDocument.Load(manifest).Root;
            string folder = Path.GetDirectoryName(manifest);
            var assemblies = addIns.Elements("AddIn").Select(a => Path.GetFullPath(Path.Combine(folder, (string)a.Element("Assembly")))).Distinct().ToList();

            UIControlledApplication controlled = new UIControlledApplication();
            var started = new List<KeyValuePair<string, IExternalApplication>>();
            foreach (XElement addIn in addIns.Elements("AddIn").Where(a => (string)a.Attribute("Type") == "Application"))
            {
                string className = (string)addIn.Element("FullClassName");
                try
                {
                    var app = (IExternalApplication)Create(Path.Combine(folder, (string)addIn.Element("Assembly")), className);
                    Result result = app.OnStartup(controlled);
                    Console.WriteLine("Started " + className + ": " + result);
                    if (result == Result.Succeeded) started.Add(new KeyValuePair<string, IExternalApplication>(className, app));
                }
                catch (Exception e)
                {
                    Report("Could not start " + className, e);
                }
            }
            // The manifest's external commands, shown under Add-Ins > External Tools by their text.
            var commands = addIns.Elements("AddIn").Where(a => (string)a.Attribute("Type") == "Command")
                .Select(a => new { Text = (string)a.Element("Text"), ClassName = (string)a.Element("FullClassName"), Assembly = Path.Combine(folder, (string)a.Element("Assembly")) }).ToList();

            UIApplication uiApp = new UIApplication(Application.Current);
            Document doc = uiApp.OpenAndActivateDocument(Path.GetFullPath(args[0])).Document;
            Console.WriteLine("Opened " + doc.PathName + " (" + doc.Title + "): "
                + string.Join(", ", new FilteredElementCollector(doc).GroupBy(e => e.GetType().Name).Select(g => g.Count() + " " + g.Key)));
            // Idling is raised once here and again after each name that matches a button or a
            // command (a disabled or hidden one included), whereas Revit raises it over and over
            // while the session is idle, so a handler that waits for a later Idling gets only
            // these calls.
            UISession.RaiseIdling();

            PrintRibbon();
            Console.WriteLine("External Tools:");
            foreach (var c in commands) Console.WriteLine("  " + c.Text + " -> " + c.ClassName);
            foreach (string name in args.Skip(1))
            {
                PushButton button = Buttons().FirstOrDefault(b => b.Name == name || b.ItemText == name);
                var command = commands.FirstOrDefault(c => c.Text == name || c.ClassName == name);
                if (button != null && !(button.Enabled && button.Visible))
                {
                    Console.WriteLine("Button " + name + " is " + (button.Visible ? "disabled" : "hidden") + "; it cannot be pressed.");
                }
                else if (button != null)
                {
                    Press("Button " + name, button.AssemblyName, button.ClassName, uiApp);
                }
                else if (command != null)
                {
                    Press("Command " + name, command.Assembly, command.ClassName, uiApp);
                }
                else if (assemblies.Any(a => File.Exists(a) && Assembly.LoadFrom(a).GetType(name) != null))
                {
                    // Revit runs an external command only from a button or a Command entry of a
                    // manifest; this last case also runs any type of that full name found in the
                    // manifest's assemblies, taking the first assembly that has it.
                    Press("Command " + name, assemblies.First(a => File.Exists(a) && Assembly.LoadFrom(a).GetType(name) != null), name, uiApp);
                }
                else
                {
                    Console.WriteLine("No button or external command named " + name);
                    continue;
                }
                UISession.RaiseIdling();
            }

            foreach (var app in started)
            {
                try
                {
                    Console.WriteLine("Shut down " + app.Key + ": " + app.Value.OnShutdown(controlled));
                }
                catch (Exception e)
                {
                    Report("Could not shut down " + app.Key, e);
                }
            }
            doc.Close(false);
            return 0;
        }

        private static string FindManifest(string start)
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "Revit2GFC.addin");
                if (File.Exists(path)) return path;
            }
            return null;
        }

        private static object Create(string assemblyPath, string className)
        {
            Type type = Assembly.LoadFrom(assemblyPath).GetType(className, true);
            return Activator.CreateInstance(type, true);
        }

        /// <summary>Runs an external command on the active document, as a click on its button does.</summary>
        private static void Press(string what, string assemblyPath, string className, UIApplication uiApp)
        {
            try
            {
                object command = Create(assemblyPath, className);
                if (command.GetType().GetCustomAttributes(typeof(TransactionAttribute), true).Length == 0)
                {
                    Console.WriteLine(what + ": " + className + " has no Transaction attribute; the host does not run it.");
                    return;
                }
                string message = "";
                Result result = ((IExternalCommand)command).Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
                // The message is printed whatever the result, whereas Revit shows it to the user
                // only when the command returns Failed.
                Console.WriteLine(what + " (" + className + "): " + result + (string.IsNullOrEmpty(message) ? "" : ", message: " + message));
            }
            catch (Exception e)
            {
                Report(what + " (" + className + ") failed", e);
            }
        }

        private static void Report(string what, Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine(what + ": " + e.GetType().FullName + ": " + e.Message);
        }

        private static IEnumerable<PushButton> Buttons()
        {
            foreach (var tab in UISession.Tabs)
            {
                foreach (RibbonPanel panel in tab.Value)
                {
                    foreach (RibbonItem item in panel.GetItems())
                    {
                        if (item is PushButton push) yield return push;
                        if (item is PulldownButton pulldown)
                        {
                            foreach (PushButton sub in pulldown.GetItems().OfType<PushButton>()) yield return sub;
                        }
                    }
                }
            }
        }

        private static void PrintRibbon()
        {
            Console.WriteLine("Ribbon:");
            foreach (var tab in UISession.Tabs)
            {
                Console.WriteLine("  Tab " + tab.Key);
                foreach (RibbonPanel panel in tab.Value)
                {
                    Console.WriteLine("    Panel " + panel.Name + (panel.Title != panel.Name ? " (" + panel.Title + ")" : "") + (panel.Visible ? "" : " [hidden]"));
                    foreach (RibbonItem item in panel.GetItems())
                    {
                        PrintItem(item, "      ");
                        if (item is PulldownButton pulldown)
                        {
                            foreach (RibbonItem sub in pulldown.GetItems()) PrintItem(sub, "        ");
                        }
                    }
                }
            }
        }

        private static void PrintItem(RibbonItem item, string indent)
        {
            string state = (item.Visible ? "" : " [hidden]") + (item.Enabled ? "" : " [disabled]");
            string command = item is PushButton push ? " -> " + push.ClassName : "";
            Console.WriteLine(indent + item.GetType().Name + " " + item.Name + " \"" + item.ItemText + "\"" + command + state);
        }
    }
}
