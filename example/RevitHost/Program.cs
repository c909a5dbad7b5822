// Does Revit's part for the add-in: opens a model in the Revit API stand-in, creates the command that
// a ribbon button names, runs it, and prints what it left in the document.
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Material.Importer.Utils;

namespace RevitHost
{
    internal static class Program
    {
        /// <summary>
        /// Parameter names printed under each material; a name the material lacks prints with an
        /// empty value, because LookupParameter gives null for it.
        /// </summary>
        private static readonly string[] Shown = { "URL", "Description", "Manufacturer", "Model", "Cost", "Unit", "Currency", "Material Price", "Supplier Name" };

        [STAThread]
        private static int Main(string[] args)
        {
            // Exit codes: 2 for wrong arguments, 1 when the command does not succeed, 0 when it
            // does.
            if (args.Length != 2)
            {
                Console.WriteLine("usage: RevitHost.exe <command class, e.g. Material_Importer.Materials> <model.json>");
                return 2;
            }

            Global.LocalMode = ServerEnum.Local;
            var uiApplication = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            var document = uiApplication.OpenAndActivateDocument(args[1]).Document;
            // The command type is looked up by full name in the assembly that defines Global;
            // GetType throws when the name is not found there, and the cast throws when the type
            // is no IExternalCommand.
            var command = (IExternalCommand)Activator.CreateInstance(typeof(Global).Assembly.GetType(args[0], true));

            var message = "";
            var result = command.Execute(new ExternalCommandData { Application = uiApplication }, ref message, new ElementSet());
            Console.WriteLine("Result: " + result);

            // Lists every material in the document after the run: those the model already had as
            // well as any the command added.
            foreach (var material in new FilteredElementCollector(document).OfClass(typeof(Autodesk.Revit.DB.Material)).Cast<Autodesk.Revit.DB.Material>())
            {
                string Pattern(ElementId id) => document.GetElement(id)?.Name ?? "<none>";
                Console.WriteLine($"{material.Name}: class {material.MaterialClass}, colour {material.Color}, transparency {material.Transparency}, " +
                                  $"surface {Pattern(material.SurfaceForegroundPatternId)} / {Pattern(material.SurfaceBackgroundPatternId)}, " +
                                  $"cut {Pattern(material.CutForegroundPatternId)} / {Pattern(material.CutBackgroundPatternId)}");
                foreach (var name in Shown)
                    Console.WriteLine($"    {name}: {material.LookupParameter(name)?.AsValueString()}");
            }

            return result == Result.Succeeded ? 0 : 1;
        }
    }
}
