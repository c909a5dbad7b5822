/*
 * Fetches material, supplier and category data from the web API with a bearer token and caches
 * each set as a JSON file in Global.boqDirectoryPath. GetObjectsList later reads those files back,
 * picking the file from the requested type's name. A cached file only counts if it was written
 * today, so DownloadMaterials must have run the same day for reads to return data. Errors are
 * shown in a TaskDialog and come back as false or an empty list, not as exceptions.
 * LevenshteinDistance supports fuzzy name matching, such as the fill-pattern lookup in
 * MaterialMethods.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Material.Importer.Model;
using Material.Importer.Requests;
using Material.Importer.Responses;
using Material.Importer.UI;
using Material.Importer.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;

#endregion

namespace Material.Importer.Methods;

/// <summary>
/// Class with methods that are used in the importer.
/// </summary>
internal static class HelperMethods
{
    /// <summary>
    /// Returns true only when the reply deserializes with Status set and all three data strings are
    /// written. Any other outcome shows an error and returns false.
    /// </summary>
    internal static bool DownloadMaterials(string token)
    {
        var dataRequest = new DataRequest();
        using var client = new HttpClient
        {
            BaseAddress = new Uri(Global.BaseAddress())
        };
        client.DefaultRequestHeaders.Add("Accept", "application/json");
        client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
        using var content = new StringContent(JsonConvert.SerializeObject(dataRequest), Encoding.UTF8, "application/json");

        try
        {
            // Blocks on the POST with .Result, so a network failure arrives as an exception and is
            // handled by the catch below.
            using var reply = client.PostAsync("api/request", content).Result;

            var directoryPath = Global.boqDirectoryPath;
            if (!Directory.Exists(directoryPath)) Directory.CreateDirectory(directoryPath);

            // Temporary debugging copy of the raw API response
            File.WriteAllText(Path.Combine(directoryPath, $"api_response_{DateTime.Now:yyyyMMdd_HHmmss}.txt"), reply.Content.ReadAsStringAsync().Result);
            
            var response = JsonConvert.DeserializeObject<SendResponse>(reply.Content.ReadAsStringAsync().Result);


            if (response != null && response.Status)
            {
                // Each property is already a JSON string from the server and is written unchanged.
                // It must hold a JSON array, because GetObjectsList deserializes it as a list.
                File.WriteAllText(Path.Combine(directoryPath, "materials.json"), response.Materials.ToString());
                File.WriteAllText(Path.Combine(directoryPath, "suppliers.json"), response.Suppliers.ToString());
                File.WriteAllText(Path.Combine(directoryPath, "categories.json"), response.Categories.ToString());


                return true;
            }

            TaskDialog.Show("Error",
                response?.Message ?? "Failed to get materials!");
            return false;
        }
        catch (Exception e)
        {
            TaskDialog.Show("Error", "Error occurred: " + e.Message);
            return false;
        }
    }

    internal static List<TClass> GetObjectsList<TClass>(string token) where TClass : class
    {
        var directoryPath = Global.boqDirectoryPath;

        try
        {
            if (!Directory.Exists(directoryPath))
            {
                TaskDialog.Show("Error", "Data directory does not exist!");
                return new List<TClass>();
            }

            // Unmatched type names throw ArgumentException, which the catch below turns into an
            // error dialog and an empty list.
            var fileName = GetFileNameForType<TClass>();

            var filePath = Path.Combine(directoryPath, fileName);

            if (!File.Exists(filePath))
            {

                TaskDialog.Show("Error", "File " + fileName + " does not exist!");
                return new List<TClass>();
            }

            var objectsList = JsonConvert.DeserializeObject<List<TClass>>(File.ReadAllText(filePath));
            if (objectsList == null)
            {
                TaskDialog.Show("Error",
                    "Failed to deserialize " + fileName + "!");
                return new List<TClass>();
            }

            // Data written on an earlier day counts as stale. In that case an empty list comes
            // back with no dialog, even though the file was already parsed, so callers must
            // download again.
            if(File.GetLastWriteTime(filePath).Date != DateTime.Today)
                return new List<TClass>();

            return objectsList;
        }
        catch (Exception e)
        {
            TaskDialog.Show("Error", "Error occurred while reading data: " + e.Message);
            return new List<TClass>();
        }
    }

    private static string GetFileNameForType<TClass>() where TClass : class
    {
        // Matching is by substring in this order, so a name that contains both "Material" and
        // "Category" maps to materials.json.
        var typeName = typeof(TClass).Name; // Gets the name of the type (e.g., "MaterialData")

        if (typeName.Contains("Material"))
            return "materials.json";

        if (typeName.Contains("Category"))
            return "categories.json";

        if (typeName.Contains("Supplier"))
            return "suppliers.json";

        throw new ArgumentException("Unknown type: " + typeName);
    }

    // Generic method to save selected objects to a file
    internal static void SaveData<TClass>(string directoryPath, List<TClass> objects, string fileName)
    {
        if (!Directory.Exists(directoryPath))
            Directory.CreateDirectory(directoryPath);

        // Overwrites any existing file of the same name.
        var serializedObjects = JsonConvert.SerializeObject(objects, Formatting.Indented);

        File.WriteAllText(Path.Combine(directoryPath, fileName), serializedObjects);
    }

    internal static void RemoveInvalidToken(string tokenPath)
    {
        File.Delete(tokenPath);
    }

    internal static Result LoadLoginForm()
    {
        using (var loginForm = new LoginForm())
        {
            // Any result other than OK, including closing the window, counts as a failed login.
            loginForm.ShowDialog();
            if (loginForm.DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                TaskDialog.Show("Error", "Failed to login!");
                return Result.Failed;
            }
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Any non-success status or failed request deletes the token file and returns false, so the
    /// stored token is dropped and the user has to sign in again.
    /// </summary>
    internal static bool CheckTokenValidity(string token, string tokenPath)
    {
        var dataRequest = new DataRequest();

        using (var client = new HttpClient())
        {
            client.BaseAddress = new Uri(Global.BaseAddress());
            client.DefaultRequestHeaders.Add("Accept", "application/json");
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
            var content = new StringContent(JsonConvert.SerializeObject(dataRequest),
                Encoding.UTF8, "application/json");

            try
            {
                var response = client.PostAsync("api/check_token", content).Result;
                if (!response.IsSuccessStatusCode)
                {
                    File.Delete(tokenPath);
                    return false;
                }
            }
            catch
            {
                File.Delete(tokenPath);
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// Dynamic-programming edit distance: distance[i, j] holds the fewest single-character inserts,
    /// deletes or substitutions that turn the first i characters of first into the first j of
    /// second. For example, "hatch" and "batch" give 1, for one substitution. Comparison is
    /// case-sensitive, so callers lower-case both names.
    /// </summary>
    internal static int LevenshteinDistance(string first, string second)
    {
        // A null or empty input costs the full length of the other string, and two nulls give 0.
        if (string.IsNullOrEmpty(first)) return second?.Length ?? 0;
        if (string.IsNullOrEmpty(second)) return first.Length;

        var distance = new int[first.Length + 1, second.Length + 1];

        // Fills the table edges: turning a prefix into an empty string costs its length.
        for (var i = 0; i <= first.Length; distance[i, 0] = i++)
            ;
        for (var j = 0; j <= second.Length; distance[0, j] = j++)
            ;

        for (var i = 1; i <= first.Length; i++)
        for (var j = 1; j <= second.Length; j++)
        {
            var cost = first[i - 1] == second[j - 1] ? 0 : 1;
            // Takes the cheapest of deleting from first, inserting from second, or substituting,
            // which is free when the characters match.
            distance[i, j] = Math.Min(Math.Min(distance[i - 1, j] + 1, distance[i, j - 1] + 1), distance[i - 1, j - 1] + cost);
        }

        return distance[first.Length, second.Length];
    }

    private static string GetJsonDataForType<TClass>(SendResponse response)
    {
        var typeMapping = new Dictionary<Type, string>
        {
            { typeof(MaterialData), response.Materials },
            { typeof(CategoryData), response.Categories },
            { typeof(SupplierData), response.Suppliers }
        };

        return typeMapping.TryGetValue(typeof(TClass), out var data) ? data : null;
    }
}
