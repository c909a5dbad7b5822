// Stand-in for Revit's API (Autodesk.Revit.UI): the host's side of an add-in, without Revit's window.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Cancelled = -1, Succeeded = 0, Failed = 1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ElementSet : List<Element>
    {
    }

    /// <summary>Revit shows a dialog; the stand-in writes "title: message" on the console.</summary>
    public static class TaskDialog
    {
        public static void Show(string title, string mainInstruction) => Console.WriteLine(title + ": " + mainInstruction);
    }

    public class UIDocument
    {
        internal UIDocument(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application) { Application = application; }

        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; private set; }

        /// <summary>Opens a model file of the stand-in's JSON format and makes it the active document.</summary>
        public UIDocument OpenAndActivateDocument(string path) => ActiveUIDocument = new UIDocument(Document.Open(path));
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class UIControlledApplication
    {
        /// <summary>
        /// The name is ignored and the panel goes nowhere, unlike Revit, which adds a named panel
        /// to the Add-Ins tab.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string panelName) => new RibbonPanel();
    }

    public class RibbonPanel
    {
        /// <summary>
        /// Always a new PushButton, whatever the data; Revit also places the item on the panel.
        /// </summary>
        public RibbonItem AddItem(RibbonItemData itemData) => new PushButton();
    }

    public abstract class RibbonItemData
    {
    }

    public class PushButtonData : RibbonItemData
    {
        /// <summary>
        /// All arguments are dropped, whereas Revit's PushButtonData keeps them as properties.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className) { }
    }

    public abstract class RibbonItem
    {
        public string ToolTip { get; set; }
    }

    public class PushButton : RibbonItem
    {
        public ImageSource LargeImage { get; set; }
    }

    /// <summary>Revit's file dialog; the stand-in shows a Windows Forms one.</summary>
    public class FileOpenDialog
    {
        private readonly string filter;
        private ModelPath selected;

        public FileOpenDialog(string filter) { this.filter = filter; }

        public void Show()
        {
            using var dialog = new System.Windows.Forms.OpenFileDialog { Filter = filter.TrimEnd(';') };
            selected = dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? new ModelPath { Path = dialog.FileName } : null;
        }

        public ModelPath GetSelectedModelPath() => selected;
    }
}
