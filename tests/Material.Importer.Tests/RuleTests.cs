/*
 * Checks the add-in's rules against known values: the edit-distance helper, the order in which
 * material properties come from material data, then category data, then defaults, and how shared
 * parameters are added once and then detected. The property test works on a fresh material inside
 * an open transaction, as Revit requires for any change to a document.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Material.Importer.Methods;
using Material.Importer.Model;
using Xunit;

namespace Material.Importer.Tests
{
    public class RuleTests : InWorkFolder
    {
        [Fact]
        public void LevenshteinDistance_counts_edits_and_takes_the_other_length_for_an_empty_side()
        {
            // kitten to sitting takes three edits (k to s, e to i, then append g), so 3.
            Assert.Equal(3, HelperMethods.LevenshteinDistance("kitten", "sitting"));
            // An empty side costs the other side's length, and null is expected to count as empty.
            Assert.Equal(4, HelperMethods.LevenshteinDistance(null, "Sand"));
            Assert.Equal(4, HelperMethods.LevenshteinDistance("Sand", ""));
        }

        [Fact]
        public void SetAdditionalMaterialProperties_takes_the_material_then_the_category_then_the_default()
        {
            var document = OpenSampleHouse().ActiveUIDocument.Document;
            // Only price, colour and two patterns are set here, so every other field must come
            // from categoryData or fall back to a default.
            var materialData = new MaterialData
            {
                Price = "12.5",
                ShadingColor = "{\"r\": 1, \"g\": 2, \"b\": 3}",
                SurfaceForegroundPattern = "Diagonal crosshatch",
                CutForegroundPattern = "Parquet", CutForegroundPatternTag = "Drafting"
            };
            // The material's colour takes precedence over this shading colour, but the
            // transparency and surface foreground colour are used because the material leaves them
            // unset. Brick 75x220 is one edit from the model's Brick 75x225, which is what is
            // expected below, so a pattern name need not match exactly; the tag is padded and
            // mixed-case.
            var categoryData = new CategoryData
            {
                ShadingColor = "{\"r\": 9, \"g\": 9, \"b\": 9}", ShadingTransparency = 40,
                SurfaceForegroundColor = "{\"r\": 4, \"g\": 5, \"b\": 6}",
                SurfaceBackgroundPattern = "Brick 75x220", SurfaceBackgroundPatternTag = " Model "
            };

            using var transaction = new Transaction(document, "test");
            transaction.Start();
            var material = MaterialMethods.CreateMaterial(document, "Test");
            MaterialMethods.SetAdditionalMaterialProperties(material, document, materialData, categoryData);
            string Pattern(ElementId id) => document.GetElement(id)?.Name;

            Assert.Equal("12.5", material.get_Parameter(BuiltInParameter.ALL_MODEL_COST).AsValueString());
            // Neither source sets a class, so N/A is expected.
            Assert.Equal("N/A", material.MaterialClass);
            Assert.Equal("(1, 2, 3)", material.Color.ToString());
            Assert.Equal(40, material.Transparency);
            Assert.Equal("(4, 5, 6)", material.SurfaceForegroundPatternColor.ToString());
            // A colour set by neither source defaults to black.
            Assert.Equal("(0, 0, 0)", material.CutBackgroundPatternColor.ToString());
            Assert.Equal("Diagonal crosshatch", Pattern(material.SurfaceForegroundPatternId));
            Assert.Equal("Brick 75x225", Pattern(material.SurfaceBackgroundPatternId));
            var cutForeground = (FillPatternElement)document.GetElement(material.CutForegroundPatternId);
            // The tag decides which kind of fill pattern the name is looked up among.
            Assert.Equal(FillPatternTarget.Drafting, cutForeground.GetFillPattern().Target);
            // With no pattern in either source, the slot stays at InvalidElementId rather than
            // taking a default pattern.
            Assert.Equal(ElementId.InvalidElementId, material.CutBackgroundPatternId);
        }

        [Fact]
        public void Shared_parameters_are_found_once_added_and_are_not_bound_twice()
        {
            var application = OpenSampleHouse();
            var document = application.ActiveUIDocument.Document;

            // The fresh sample model does not have the shared parameters yet.
            Assert.False(MaterialMethods.CheckForSharedParameters(document));
            Assert.True(MaterialMethods.AddSharedParameters(application, document, "shared"));
            Assert.True(MaterialMethods.CheckForSharedParameters(document));
            // The shared parameter file is written into the given folder as tab-separated entries,
            // checked here by one parameter name.
            Assert.Contains(File.ReadAllLines(Path.Combine("shared", "SharedParameters.txt")), l => l.Contains("\tSupplier Name\t"));

            // A second call returns false, and the material count staying at 2 shows it created
            // nothing more.
            Assert.False(MaterialMethods.AddSharedParameters(application, document, "shared"));
            Assert.Equal(2, new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_Materials).Count());
        }
    }
}
