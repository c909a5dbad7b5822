using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Material.Importer.UI;
using Material.Importer.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Material.Importer.Tests
{
    [Collection("server")]
    public class JobTests : InWorkFolder
    {
        /// <summary>
        /// The fixture is shared across the server collection, so one server instance serves every
        /// class in it; only its ReceivedFolder is used here.
        /// </summary>
        private readonly ServerFixture fixture;

        public JobTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            // Clears uploads left by an earlier test, since the send test reads its file by
            // project id and the no-token test asserts that the folder does not exist at all.
            if (Directory.Exists(fixture.Server.ReceivedFolder)) Directory.Delete(fixture.Server.ReceivedFolder, true);
        }

        [Fact]
        public void Import_materials_creates_the_checked_materials()
        {
            StoreToken();
            var application = OpenSampleHouse();
            var document = application.ActiveUIDocument.Document;
            // Must be queued before Run, because the timer only ticks inside the form's modal
            // loop; it checks the first two catalogue entries and confirms.
            WhenShown<MaterialSelectionForm>(f =>
            {
                f.materialsListBox.SetItemChecked(0, true);
                f.materialsListBox.SetItemChecked(1, true);
                f.okButton.PerformClick();
            });

            Assert.Equal(Result.Succeeded, Run("Material_Importer.Materials", application));

            var materials = new FilteredElementCollector(document).OfClass(typeof(Autodesk.Revit.DB.Material))
                .Cast<Autodesk.Revit.DB.Material>().ToDictionary(m => m.Name);
            // The two checked materials are added to the two the sample model already holds
            // (RuleTests counts two), giving four.
            Assert.Equal(4, materials.Count);
            var concrete = materials["ბეტონი B25 * Concrete- Cast-in-place"];
            Assert.Equal("m3", concrete.LookupParameter("Unit").AsValueString());
            Assert.Equal("GEL", concrete.LookupParameter("Currency").AsValueString());
            // Parameters are compared as value strings, so the price is expected with two
            // decimals.
            Assert.Equal("185.50", concrete.LookupParameter("Material Price").AsValueString());
            Assert.Equal("ბეტონ მარკეტი", concrete.LookupParameter("Supplier Name").AsValueString());
            Assert.Equal("(200, 200, 195)", concrete.Color.ToString());
            Assert.Equal("Diagonal crosshatch", document.GetElement(concrete.SurfaceForegroundPatternId).Name);
            var brick = materials["აგური 250x120x65 * Masonry"];
            Assert.Equal("აგური და ბლოკი", brick.LookupParameter("Supplier Name").AsValueString());
            // The brick's surface and cut patterns differ, so the two slots must be filled
            // independently.
            Assert.Equal("Brick 75x225", document.GetElement(brick.SurfaceForegroundPatternId).Name);
            Assert.Equal("Diagonal crosshatch", document.GetElement(brick.CutForegroundPatternId).Name);
        }

        [Fact]
        public void Import_materials_with_an_unknown_token_brings_up_the_login()
        {
            Directory.CreateDirectory(Global.tokenDirectoryPath);
            // A token the server never issued, so the command has to reject it at the server check
            // rather than accept it because the file is present.
            File.WriteAllText(Global.fullTokenPath, "not-issued");
            var loginShown = false;
            WhenShown<LoginForm>(f =>
            {
                loginShown = true;
                f.Close();
            });

            // Closing the login without signing in is expected to give Failed, not Cancelled.
            Assert.Equal(Result.Failed, Run("Material_Importer.Materials", OpenSampleHouse()));
            Assert.True(loginShown);
        }

        [Fact]
        public void Send_project_uploads_the_schedules_and_removes_them()
        {
            StoreToken();
            var application = OpenSampleHouse();
            var document = application.ActiveUIDocument.Document;

            Assert.Equal(Result.Succeeded, Run("Material_Importer.ScheduleCreation", application));

            // The upload is stored under the project information element's id, and each category
            // field holds its rows as a JSON string, which is why Rows parses a second time.
            var received = JObject.Parse(File.ReadAllText(Path.Combine(fixture.Server.ReceivedFolder, document.ProjectInformation.Id + ".json")));
            JArray Rows(string category) => JArray.Parse((string)received[category]);
            Assert.Equal("Sample House", (string)received["projectName"]);
            Assert.Equal(new[] { "Gypsum Board", "Concrete", "Concrete" }, Rows("wall").Select(r => (string)r["Material: Name"]));
            Assert.Equal(new[] { "Level 1", "Level 2" }, Rows("level").Select(r => (string)r["Name"]));
            Assert.Equal("Rectangular Duct: Radius Elbows", (string)Rows("duct").Single()["Family and Type"]);
            Assert.Equal("Pipe Types: Copper", (string)Rows("pipe").Single()["Family and Type"]);
            // A category with no elements still arrives as an empty array rather than being left
            // out.
            Assert.Empty(Rows("ductSystem"));
            Assert.Equal("Curtain System: 1500 x 3000", (string)Rows("curtainSystemPanel").Single()["Family and Type"]);
            // The per-category file written before the upload is expected to stay on disk, while
            // the schedules built for it are removed from the model.
            Assert.True(File.Exists(Path.Combine("C:\\ProgramData\\Cyvivia\\session\\jsons", "duct.json")));
            Assert.Empty(new FilteredElementCollector(document).OfClass(typeof(ViewSchedule)));
        }

        [Fact]
        public void Send_project_without_a_token_opens_the_login_and_sends_nothing()
        {
            var loginShown = false;
            WhenShown<LoginForm>(f =>
            {
                loginShown = true;
                f.Close();
            });

            Run("Material_Importer.ScheduleCreation", OpenSampleHouse());

            Assert.True(loginShown);
            // Since nothing was uploaded, the folder cleared in the constructor was never
            // recreated.
            Assert.False(Directory.Exists(fixture.Server.ReceivedFolder));
        }
    }
}
