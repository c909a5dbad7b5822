/*
 * Runs the material import command. It creates the working folders, reads a session token from the
 * token file, and shows the login form when that file is missing or the token is rejected. It then
 * loads the material, category and supplier lists, lets the user pick materials in a form, and
 * creates one Revit material for each pick. Shared parameters are added before any material is
 * created. Each material is built in its own transaction, so a failure rolls back only that
 * material.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Material.Importer.Methods;
using Material.Importer.Model;
using Material.Importer.UI;
using Material.Importer.Utils;
using Logger = Material.Importer.Utils.Logger;

namespace Material_Importer;

/// <summary>
/// Manual mode means Revit opens no transaction for the command, so every change to the model needs
/// the explicit transactions below.
/// </summary>
[Transaction(TransactionMode.Manual)]
public class Materials : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        var application = commandData.Application;
        var document = application.ActiveUIDocument.Document;

        // These folders must exist before the login form, the token read or the data save touch
        // them.
        if (!Directory.Exists(Global.boqDirectoryPath)) Directory.CreateDirectory(Global.boqDirectoryPath);
        if (!Directory.Exists(Global.tokenDirectoryPath)) Directory.CreateDirectory(Global.tokenDirectoryPath);
        if (!Directory.Exists(Global.sharedParameterFolderPath)) Directory.CreateDirectory(Global.sharedParameterFolderPath);

        // Without a token file the login form must succeed; otherwise its result is returned and
        // the command stops.
        if (!File.Exists(Global.fullTokenPath))
        {
            var result = HelperMethods.LoadLoginForm();
            if (result != Result.Succeeded) return result;
        }

        // Only the first line of the file is taken as the token.
        using (var newReader = new StreamReader(Global.fullTokenPath))
        {
            Global.token = newReader.ReadLine();
        }

        if (string.IsNullOrEmpty(Global.token))
        {
            TaskDialog.Show("Error", "Failed to retrieve token!");
            return Result.Failed;
        }

        // When the check fails, the login form runs again and the token is read again, with the
        // same empty-token guard as above.
        var isTokenValid = HelperMethods.CheckTokenValidity(Global.token, Global.fullTokenPath);

        if (!isTokenValid)
        {
            var result = HelperMethods.LoadLoginForm();
            if (result != Result.Succeeded) return result;

            using (var newReader = new StreamReader(Global.fullTokenPath))
            {
                Global.token = newReader.ReadLine();
            }

            if (string.IsNullOrEmpty(Global.token))
            {
                TaskDialog.Show("Error", "Failed to retrieve token!");
                return Result.Failed;
            }
        }

        var materialsData = HelperMethods.GetObjectsList<MaterialData>(Global.token);
        var categoryData = HelperMethods.GetObjectsList<CategoryData>(Global.token);
        var suppliersData = HelperMethods.GetObjectsList<SupplierData>(Global.token);

        // If any one of the three lists is empty, all three are downloaded and fetched again, then
        // saved as JSON files in the data folder.
        if (materialsData.Count == 0 || categoryData.Count == 0 || suppliersData.Count == 0)
        {
            TaskDialog.Show("Warning", "Data is outdated! Downloading new data...");

            HelperMethods.DownloadMaterials(Global.token);
            materialsData = HelperMethods.GetObjectsList<MaterialData>(Global.token);
            categoryData = HelperMethods.GetObjectsList<CategoryData>(Global.token);
            suppliersData = HelperMethods.GetObjectsList<SupplierData>(Global.token);

            HelperMethods.SaveData(Global.boqDirectoryPath, materialsData, "materials.json");
            HelperMethods.SaveData(Global.boqDirectoryPath, categoryData, "categories.json");
            HelperMethods.SaveData(Global.boqDirectoryPath, suppliersData, "suppliers.json");
        }

        using (var formWindow = new MaterialSelectionForm(materialsData))
        {
            // Cancelling or closing the form returns Cancelled before the document is changed.
            if (formWindow.ShowDialog() != DialogResult.OK) return Result.Cancelled; // Exit if the user cancels or closes the form
            var selectedMaterial = formWindow.SelectedMaterials;

            // Adding parameters happens only when the check finds them missing; if adding fails,
            // the command ends before any material is created.
            if (!MaterialMethods.CheckForSharedParameters(document))
                if (!MaterialMethods.AddSharedParameters(application, document, Global.sharedParameterFolderPath))
                    return Result.Failed;

            var createdCount = 0;
            foreach (var materialItem in selectedMaterial)
            {
                // A material is matched to its supplier and category by id, and the first match
                // wins.
                var supplier = suppliersData.FirstOrDefault(x => x.Id == materialItem.SupplierId);
                var category = categoryData.FirstOrDefault(x => x.Id == materialItem.CategoryId);

                // One missing supplier or category stops the whole command with Failed, but
                // materials committed earlier in the loop stay in the model.
                if (supplier == null || category == null)
                {
                    TaskDialog.Show("Error", "Supplier or Category does not exist at the moment!");
                    return Result.Failed;
                }

                // Create a dictionary with the supplier data as parameters
                var parameters = new Dictionary<string, string>
                {
                    { "URL", supplier.Website ?? "ვებსაიტი უცნობია!" },
                    { "Description", category.DescriptionGe ?? "მატერიალს აღწერა არ აქვს!" },
                    { "Manufacturer", materialItem.Supplier ?? "მწარმოებელი უცნობია!" },
                    { "Model", category.Type ?? "მოდელი უცნობია!" },
                    { "Unit", materialItem.Unit ?? "უცნობი!" },
                    { "Currency", materialItem.Currency ?? "ვალუტა უცნობია!" },
                    { "Material Price", materialItem.Price ?? "ფასი უცნობია!" },
                    { "Supplier Contact Phone", supplier.Phone ?? "მომწოდებლის მობილური უცნობია!" },
                    { "Supplier Name", supplier.NameGe ?? "მომწოდებლი უცნობია!" },
                    { "Supplier Mail", supplier.Email ?? "მომწოდებლის ემაილი უცნობია!" },
                    { "Supplier Website", supplier.Website ?? "მომწოდებლის ვებსაიტი უცნობია!" },
                    { "Contact Person Name", supplier.ContactPersonName ?? "საკონტაქტო პირი უცნობია!" },
                    { "Contact Person Phone", supplier.ContactPersonPhone ?? "საკონტაქტო პირის მობილური უცნობია!" },
                    { "Contact Person Mail", supplier.ContactPersonEmail ?? "საკონტაქტო პირის ემაილი უცნობია!" },
                    { "First Location", supplier.FirstLocation ?? "ლოკაცია უცნობია!" },
                    { "Second Location", supplier.SecondLocation ?? "ლოკაცია უცნობია!" }
                };

                // Giving each material its own transaction keeps one failure from undoing the
                // materials that were already created.
                using (var transaction = new Transaction(document))
                {
                    transaction.Start("Transaction Name");
                    try
                    {
                        // Replace colons in the "Class" property
                        var className = materialItem.Class ?? "N/A";
                        // For example, a class of "A:B" becomes "A-B", and a null class becomes
                        // "N/A".
                        if (className.Contains(":")) className = className.Replace(":", "-");

                        // For a name "X" with no class, the material is named "X * N/A".
                        var name = $"{materialItem.NameGe} * {className}";

                        var material = MaterialMethods.CreateMaterial(document, name);
                        MaterialMethods.SetMaterialProperties(material, parameters);
                        MaterialMethods.SetAdditionalMaterialProperties(material, document, materialItem, category);
                        transaction.Commit();
                        createdCount++;
                    }
                    catch (Exception e)
                    {
                        // The error is shown and this material's changes are rolled back, then the
                        // loop goes on with the next pick.
                        TaskDialog.Show("Error", e.Message);
                        transaction.RollBack();
                    }
                }
            }

            // The count is the number committed, so rolled-back materials are not counted here.
            TaskDialog.Show("Success!", $"{createdCount} - Material(s) has been created successfully!");
            // This returns Succeeded even when some materials were rolled back.
            return Result.Succeeded;
        }
    }
}
