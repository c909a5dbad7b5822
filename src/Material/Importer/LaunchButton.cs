/*
 * Adds a ribbon panel with two push buttons when Revit starts. Each button points by full class
 * name to an external command in this same assembly, and Revit runs that command when the button
 * is clicked. Each icon is loaded from a PNG file that sits next to the assembly. Shutdown does
 * nothing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Material.Importer;

internal class LaunchButton : IExternalApplication
{
    public Result OnStartup(UIControlledApplication application)
    {
        var materialPanel = application.CreateRibbonPanel("Cyvivia");

        // This path is the assembly Revit loads for both commands, and its folder is where the
        // icon files must be.
        var executableLocation = Assembly.GetExecutingAssembly().Location;

        // The last argument has to match the command's full type name exactly. For example, the
        // class Materials in the namespace Material_Importer gives "Material_Importer.Materials".
        var materialButtonData = new PushButtonData(
            "Material Importer",
            "Material Importer",
            executableLocation,
            "Material_Importer.Materials"
        );

        var sendProjectButtonData = new PushButtonData(
            "Send Project",
            "Send Project",
            executableLocation,
            "Material_Importer.ScheduleCreation"
        );

        var materialButton = materialPanel.AddItem(materialButtonData) as PushButton;
        var sendProjectButton = materialPanel.AddItem(sendProjectButtonData) as PushButton;

        var materialButtonIcon = new Uri(Path.Combine(
              Path.GetDirectoryName(executableLocation),
              "afx_mat_import.png"
          )
        );

        materialButton.ToolTip = "Import materials from Cyvivia BOQ";
        materialButton.LargeImage = new BitmapImage(materialButtonIcon);

        var sendProjectButtonIcon = new Uri(Path.Combine(
              Path.GetDirectoryName(executableLocation),
              "afx_sync.png"
          )
        );

        sendProjectButton.ToolTip = "Send Project to Cyvivia BOQ for Cost Estimation";
        sendProjectButton.LargeImage = new BitmapImage(sendProjectButtonIcon);

        return Result.Succeeded;
    }

    public Result OnShutdown(UIControlledApplication application)
    {
        return Result.Succeeded;
    }
}
