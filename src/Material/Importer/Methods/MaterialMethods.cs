#region Namespaces

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Material.Importer.Model;
using Material.Importer.Utils;
using Newtonsoft.Json.Linq;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Binding = Autodesk.Revit.DB.Binding;
using Document = Autodesk.Revit.DB.Document;

#endregion

namespace Material.Importer.Methods;

/// <summary>
/// Class with methods that are used in the importer.
/// </summary>
internal static class MaterialMethods
{
    private static readonly string defaultPattern = "<No pattern>";
    private static readonly string defaultPatternColor = "{\"b\": 0, \"g\": 0, \"r\": 0}";

    public static Autodesk.Revit.DB.Material CreateMaterial(Document doc, string materialName)
    {
        var materialId = Autodesk.Revit.DB.Material.Create(doc, materialName);
        return doc.GetElement(materialId) as Autodesk.Revit.DB.Material;
    }

    public static void SetMaterialProperties(Autodesk.Revit.DB.Material material, Dictionary<string, string> parameters)
    {
        foreach (var kvp in parameters) 
            SetMaterialProperty(material, kvp.Key, kvp.Value);
    }

    public static void SetMaterialProperty(Autodesk.Revit.DB.Material material, string parameterName, string parameterValue)
    {
        var parameter = material.LookupParameter(parameterName);
        if (parameter != null && !parameter.IsReadOnly) parameter.Set(parameterValue);
    }

    public static void SetAdditionalMaterialProperties(Autodesk.Revit.DB.Material material, Document doc, MaterialData materialData,
        CategoryData categoryData)
    {
        // Set the price of the material
        if (double.TryParse(materialData.Price, NumberStyles.Any, CultureInfo.InvariantCulture,
                out var materialCost))
            material.get_Parameter(BuiltInParameter.ALL_MODEL_COST)
                .Set(materialCost);

        // Set material type
        material.MaterialClass = materialData.Class ?? "N/A";

        // Surface Color
        var surfaceColor =
            JObject.Parse(
                !string.IsNullOrWhiteSpace(materialData.ShadingColor) ? materialData.ShadingColor :
                !string.IsNullOrWhiteSpace(categoryData.ShadingColor) ? categoryData.ShadingColor : defaultPatternColor);
        material.Color =
            new Color((byte)surfaceColor["r"], (byte)surfaceColor["g"], (byte)surfaceColor["b"]);


        // Transparency
        var transparency = materialData.ShadingTransparency ?? categoryData.ShadingTransparency ?? 0;
        material.Transparency = transparency >= 0 && transparency <= 100 ? transparency : 0;

        // Surface Foreground Pattern Tag
        var surfaceForegroundPatternTarget = ReturnCleanPatternTag(materialData.SurfaceForegroundPatternTag,
            categoryData.SurfaceForegroundPatternTag).Equals("Model", StringComparison.OrdinalIgnoreCase)
            ? FillPatternTarget.Model
            : FillPatternTarget.Drafting;

        // Surface Foreground Pattern
        var surfaceForeGroundPattern =
            !string.IsNullOrWhiteSpace(materialData.SurfaceForegroundPattern) ?
                materialData.SurfaceForegroundPattern :
                !string.IsNullOrWhiteSpace(categoryData.SurfaceForegroundPattern) ? categoryData.SurfaceForegroundPattern : null;

        var surfaceForegroundPatternElement =
            GetFillPatternElementOrSimilar(doc, surfaceForeGroundPattern, surfaceForegroundPatternTarget);
        material.SurfaceForegroundPatternId = surfaceForegroundPatternElement?.Id ?? ElementId.InvalidElementId;


        // Surface Foreground Pattern Color
        var surfaceFgJObject = JObject.Parse(
            !string.IsNullOrWhiteSpace(materialData.SurfaceForegroundColor)
                ? materialData.SurfaceForegroundColor
                : !string.IsNullOrWhiteSpace(categoryData.SurfaceForegroundColor)
                    ? categoryData.SurfaceForegroundColor
                    : defaultPatternColor);
        material.SurfaceForegroundPatternColor = new Color((byte)surfaceFgJObject["r"],
            (byte)surfaceFgJObject["g"], (byte)surfaceFgJObject["b"]);

        // Surface Background Pattern Tag
        var surfaceBackgroundPatternTarget = ReturnCleanPatternTag(materialData.SurfaceBackgroundPatternTag,
            categoryData.SurfaceBackgroundPatternTag).Equals("Model", StringComparison.OrdinalIgnoreCase)
            ? FillPatternTarget.Model
            : FillPatternTarget.Drafting;

        // Surface Background Pattern
        var surfaceBackgroundPattern =
            !string.IsNullOrWhiteSpace(materialData.SurfaceBackgroundPattern) ?
                materialData.SurfaceBackgroundPattern :
                !string.IsNullOrWhiteSpace(categoryData.SurfaceBackgroundPattern) ? categoryData.SurfaceBackgroundPattern : null;

        var surfaceBackgroundPatternElement =
            GetFillPatternElementOrSimilar(doc, surfaceBackgroundPattern, surfaceBackgroundPatternTarget);
        material.SurfaceBackgroundPatternId = surfaceBackgroundPatternElement?.Id ?? ElementId.InvalidElementId;

        // Surface Background Pattern Color
        var surfaceBgJObject = JObject.Parse(
            !string.IsNullOrWhiteSpace(materialData.SurfaceBackgroundColor)
                ? materialData.SurfaceBackgroundColor
                : !string.IsNullOrWhiteSpace(categoryData.SurfaceBackgroundColor)
                    ? categoryData.SurfaceBackgroundColor
                    : defaultPatternColor);
        material.SurfaceBackgroundPatternColor = new Color((byte)surfaceBgJObject["r"],
            (byte)surfaceBgJObject["g"], (byte)surfaceBgJObject["b"]);

        // Cut Foreground Pattern Tag
        var cutForegroundPatternTarget = ReturnCleanPatternTag(materialData.CutForegroundPatternTag,
            categoryData.CutForegroundPatternTag).Equals("Model", StringComparison.OrdinalIgnoreCase)
            ? FillPatternTarget.Model
            : FillPatternTarget.Drafting;

        // Cut Foreground Pattern
        var cutForeGroundPattern =
            !string.IsNullOrWhiteSpace(materialData.CutForegroundPattern) ?
                materialData.CutForegroundPattern :
                !string.IsNullOrWhiteSpace(categoryData.CutForegroundPattern) ? categoryData.CutForegroundPattern : null;
        var cutForegroundPatternElement =
            GetFillPatternElementOrSimilar(doc, cutForeGroundPattern, cutForegroundPatternTarget);
        material.CutForegroundPatternId = cutForegroundPatternElement?.Id ?? ElementId.InvalidElementId;

        // Cut Foreground Pattern Color
        var cutFgJObject =
            JObject.Parse(
                !string.IsNullOrWhiteSpace(materialData.CutForegroundColor) ? materialData.CutForegroundColor :
                !string.IsNullOrWhiteSpace(categoryData.CutForegroundColor) ? categoryData.CutForegroundColor : defaultPatternColor);
        material.CutForegroundPatternColor = new Color((byte)cutFgJObject["r"],
            (byte)cutFgJObject["g"], (byte)cutFgJObject["b"]);

        // Cut Background Pattern Tag
        var cutBackgroundPatternTarget = ReturnCleanPatternTag(materialData.CutBackgroundPatternTag,
            categoryData.CutBackgroundPatternTag).Equals("Model", StringComparison.OrdinalIgnoreCase)
            ? FillPatternTarget.Model
            : FillPatternTarget.Drafting;

        // Cut Background Pattern
        var cutBackgroundPattern =
            !string.IsNullOrWhiteSpace(materialData.CutBackgroundPattern) ?
                materialData.CutBackgroundPattern :
                !string.IsNullOrWhiteSpace(categoryData.CutBackgroundPattern) ? categoryData.CutBackgroundPattern : null;
        var cutBackgroundPatternElement =
            GetFillPatternElementOrSimilar(doc, cutBackgroundPattern, cutBackgroundPatternTarget);
        material.CutBackgroundPatternId = cutBackgroundPatternElement?.Id ?? ElementId.InvalidElementId;

        // Cut Background Pattern Color
        var cutBgJObject = JObject.Parse(
            !string.IsNullOrWhiteSpace(materialData.CutBackgroundColor)
                ? materialData.CutBackgroundColor
                : !string.IsNullOrWhiteSpace(categoryData.CutBackgroundColor)
                    ? categoryData.CutBackgroundColor
                    : defaultPatternColor);
        material.CutBackgroundPatternColor = new Color((byte)cutBgJObject["r"],
            (byte)cutBgJObject["g"], (byte)cutBgJObject["b"]);
    }

    
    
    public static bool AddSharedParameters(UIApplication uiApp, Document doc, string sharedParameterFolderPath)
    {
        // Shared parameter related variables
        var sharedParameterFilePath = Path.Combine(sharedParameterFolderPath, "SharedParameters.txt");
        var app = uiApp.Application;

        // Check if the directory exists, if not, create it
        if (!Directory.Exists(sharedParameterFolderPath))
            Directory.CreateDirectory(sharedParameterFolderPath);

        // Create a new shared parameter file if it doesn't exist
        if (!File.Exists(sharedParameterFilePath))
            CreateSharedParameterFile(sharedParameterFilePath);
        else
        {
            File.Delete(sharedParameterFilePath);
            CreateSharedParameterFile(sharedParameterFilePath);
        }

        
        
        app.SharedParametersFilename = sharedParameterFilePath;
        var sharedParameterFile = app.OpenSharedParameterFile();

        if (sharedParameterFile == null)
        {
            TaskDialog.Show("Error", "Shared parameter file not found!");
            return false;
        }

        using var trans = new Transaction(doc, "Create and bind shared parameters");
        trans.Start();

        try
        {
            // Get or create the necessary shared parameter group
            var group = sharedParameterFile.Groups["Material Parameters"] ??
                        sharedParameterFile.Groups.Create("Material Parameters");

            // Add the material parameters if they don't already exist
            var unitParam = GetOrCreateSharedParameter(group, "Unit", SpecTypeId.String.Text);
            var currencyParam = GetOrCreateSharedParameter(group, "Currency", SpecTypeId.String.Text);
            var materialDescription = GetOrCreateSharedParameter(group, "Description", SpecTypeId.String.Text);
            var materialPrice = GetOrCreateSharedParameter(group, "Material Price", SpecTypeId.String.Text);

            var supplierName = GetOrCreateSharedParameter(group, "Supplier Name", SpecTypeId.String.Text);
            var supplierContactPhone =
                GetOrCreateSharedParameter(group, "Supplier Contact Phone", SpecTypeId.String.Text);
            var supplierMail = GetOrCreateSharedParameter(group, "Supplier Mail", SpecTypeId.String.Text);
            var supplierWebsite = GetOrCreateSharedParameter(group, "Supplier Website", SpecTypeId.String.Text);

            var contactPersonName = GetOrCreateSharedParameter(group, "Contact Person Name", SpecTypeId.String.Text);
            var contactPersonPhone = GetOrCreateSharedParameter(group, "Contact Person Phone", SpecTypeId.String.Text);
            var contactPersonMail = GetOrCreateSharedParameter(group, "Contact Person Mail", SpecTypeId.String.Text);

            var firstLocation = GetOrCreateSharedParameter(group, "First Location", SpecTypeId.String.Text);
            var secondLocation = GetOrCreateSharedParameter(group, "Second Location", SpecTypeId.String.Text);

            // Create a category set for Materials
            var materialCategory = doc.Settings.Categories[BuiltInCategory.OST_Materials];
            var categories = app.Create.NewCategorySet();
            categories.Insert(materialCategory);

            // Create the binding
            var binding = app.Create.NewInstanceBinding(categories);
            var map = doc.ParameterBindings;

            // Track failed insertions
            var failedParameters = new List<string>();

            var parameters = new[]
            {
                unitParam, currencyParam, materialDescription, materialPrice, supplierName, supplierContactPhone,
                supplierMail, supplierWebsite, contactPersonName, contactPersonPhone, contactPersonMail,
                firstLocation, secondLocation
            };

            foreach (var param in parameters)
                if (!map.Insert(param, binding))
                    failedParameters.Add(param.Name);

            // Check if any parameters failed to bind
            if (failedParameters.Any())
            {
                TaskDialog.Show("Error", "Failed to bind shared parameters: " + string.Join(", ", failedParameters));
                return false;
            }

            trans.Commit();
            return true;
        }
        catch (Exception e)
        {
            TaskDialog.Show("Error", e.Message);
            trans.RollBack();
            return false;
        }
    }

    public static bool CheckForSharedParameters(Document doc)
    {
        var unitExist = false;
        var currencyExist = false;
        var collector = new FilteredElementCollector(doc)
            .OfCategory(BuiltInCategory.OST_Materials)
            .WhereElementIsNotElementType();

        // Iterating through each material in the project to check specific parameters
        foreach (var element in collector)
        {
            var unitParam = element.LookupParameter("Unit");
            var currencyParam = element.LookupParameter("Currency");

            if (unitParam != null) unitExist = true;

            if (currencyParam != null) currencyExist = true;

            // If either parameter exists, we can break out of the loop
            if (unitExist | currencyExist) break;
        }

        return unitExist | currencyExist;
    }

    public static string ChooseTexture()
    {
        var fileOpenDialog = new FileOpenDialog("Image Files|*.jpg;*.jpeg;*.png;"); // Only image file types
        fileOpenDialog.Show();

        var path = fileOpenDialog.GetSelectedModelPath();

        return path == null ? null : ModelPathUtils.ConvertModelPathToUserVisiblePath(path);
    }

    // Method to create a new shared parameter file with necessary structure
    private static void CreateSharedParameterFile(string path)
    {
        using var writer = new StreamWriter(path, false, new UTF8Encoding(false));
        writer.WriteLine("# This is a Revit shared parameter file.");
        writer.WriteLine("# Do not edit manually.");
        writer.WriteLine("*META\tVERSION\tMINVERSION");
        writer.WriteLine("META\t2\t1");
        writer.WriteLine("*GROUP\tID\tNAME");
        writer.WriteLine("GROUP\t1\tMaterial Parameters");
        writer.WriteLine("*PARAM\tID\tNAME\tDATATYPE");
    }

    // Method to get or create a shared parameter if it doesn't already exist
    private static ExternalDefinition GetOrCreateSharedParameter(DefinitionGroup group, string paramName, ForgeTypeId id)
    {
        return group.Definitions[paramName] as ExternalDefinition
               ?? group.Definitions.Create(new ExternalDefinitionCreationOptions(paramName, id)) as
                   ExternalDefinition;
    }

    private static string ReturnCleanPatternTag(string materialPatternTag, string categoryPatternTag,
        string defaultTag = "Drafting")
    {
        return string.IsNullOrWhiteSpace(materialPatternTag) ?
            string.IsNullOrWhiteSpace(categoryPatternTag) ? defaultTag : categoryPatternTag.Trim() :
            materialPatternTag.Trim();
    }

    private static FillPatternElement GetFillPatternElementOrSimilar(Document doc, string patternName,
        FillPatternTarget patternTarget)
    {
        if (string.IsNullOrWhiteSpace(patternName)) return null;

        // First, try to get the exact pattern
        var exactPattern = FillPatternElement.GetFillPatternElementByName(doc, patternTarget, patternName);

        // If the exact pattern isn't found, find a similar one
        return exactPattern ?? FindSimilarFillPattern(doc, patternName, patternTarget);
    }

    private static FillPatternElement FindSimilarFillPattern(Document doc, string desiredPatternName,
        FillPatternTarget patternTarget)
    {
        // Get all fill pattern elements of the specified target
        var patterns = new FilteredElementCollector(doc)
            .OfClass(typeof(FillPatternElement))
            .Cast<FillPatternElement>()
            .Where(fpe => fpe.GetFillPattern().Target == patternTarget)
            .ToList();

        // Find pattern that is the most similar to the desired pattern name
        FillPatternElement bestMatch = null;
        var lowestDistance = int.MaxValue;

        foreach (var pattern in patterns)
        {
            // Calculate the Levenshtein distance between the desired name and the pattern name
            var distance =
                HelperMethods.LevenshteinDistance(desiredPatternName.ToLower(),
                    pattern.Name.ToLower());

            if (distance < lowestDistance)
            {
                bestMatch = pattern;
                lowestDistance = distance;
            }

            // If the distance is 0, it's an exact match, so we can return immediately
            if (distance == 0) return pattern;
        }

        return bestMatch;
    }
}
