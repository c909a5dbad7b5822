/*
 * Exercises the add-in's network side against the local BOQ server: signing in through the login
 * form, checking tokens, downloading the material catalogue and sending a project. ServiceTests
 * uses the shared server fixture. NoServerTests sits outside that collection, and because tests
 * never run in parallel no server is listening while it runs, so calls must return a failed status
 * and a message instead of throwing. Send spreads a 61-entry category array over the send method's
 * positional arguments and adds two fixed trailing arguments.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Material.Importer.Methods;
using Material.Importer.Model;
using Material.Importer.Requests;
using Material.Importer.UI;
using Material.Importer.Utils;
using Xunit;

namespace Material.Importer.Tests
{
    [Collection("server")]
    public class ServiceTests : InWorkFolder
    {
        [Fact]
        public void Sign_in_stores_the_token_and_closes_with_OK()
        {
            // The form is created first, and its ShowDialog below runs the modal loop in which the
            // queued reaction fires.
            using var form = new LoginForm();
            WhenShown<LoginForm>(f =>
            {
                f.emailTextBox.Text = ServerFixture.Email;
                f.passwordTextBox.Text = ServerFixture.Password;
                f.loginButton.PerformClick();
            });

            // OK comes only after a successful sign-in, and the token file's first line must pass
            // the server check.
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            var token = File.ReadAllLines(Global.fullTokenPath)[0];
            Assert.True(HelperMethods.CheckTokenValidity(token, Global.fullTokenPath));
        }

        [Fact]
        public void A_wrong_password_stores_nothing_and_keeps_the_form_open()
        {
            var stillOpen = false;
            using var form = new LoginForm();
            WhenShown<LoginForm>(f =>
            {
                f.emailTextBox.Text = ServerFixture.Email;
                f.passwordTextBox.Text = "wrong";
                f.loginButton.PerformClick();
                // Read before Close: after a failed sign-in the form must still be visible with no
                // result chosen.
                stillOpen = f.Visible && f.DialogResult == DialogResult.None;
                f.Close();
            });

            // Closing a modal form without setting a result makes ShowDialog return Cancel.
            Assert.Equal(DialogResult.Cancel, form.ShowDialog());
            Assert.True(stillOpen);
            Assert.False(File.Exists(Global.fullTokenPath));
        }

        [Fact]
        public void CheckTokenValidity_deletes_a_token_the_server_does_not_know()
        {
            Directory.CreateDirectory(Global.tokenDirectoryPath);
            File.WriteAllText(Global.fullTokenPath, "not-issued");

            // A rejected token is also deleted from disk, so the next command starts with no token
            // rather than a bad one.
            Assert.False(HelperMethods.CheckTokenValidity("not-issued", Global.fullTokenPath));
            Assert.False(File.Exists(Global.fullTokenPath));
        }

        [Fact]
        public void Downloaded_catalogue_is_read_back_while_it_is_from_today()
        {
            // An unknown token downloads nothing, while a real one fills the catalogue files that
            // GetObjectsList reads back.
            Assert.False(HelperMethods.DownloadMaterials("not-issued"));
            Assert.True(HelperMethods.DownloadMaterials(StoreToken()));

            // The sample catalogue holds 3 materials and 2 categories; null is passed as the
            // argument each time.
            Assert.Equal(3, HelperMethods.GetObjectsList<MaterialData>(null).Count);
            Assert.Equal(2, HelperMethods.GetObjectsList<CategoryData>(null).Count);
            Assert.Equal("Beton Market", HelperMethods.GetObjectsList<SupplierData>(null)[0].NameEn);

            // Backdating the file to yesterday makes it stale, and a stale catalogue reads back as
            // empty rather than as old data.
            File.SetLastWriteTime(Path.Combine(Global.boqDirectoryPath, "materials.json"), DateTime.Today.AddDays(-1));
            Assert.Empty(HelperMethods.GetObjectsList<MaterialData>(null));
        }

        [Fact]
        public void Send_answers_with_the_server_message()
        {
            var token = StoreToken();
            // 61 slots, one for each category argument of send; the unset ones stay null.
            var categories = new string[61];
            // Slot 1 holds 2 rows and slot 20 holds 1, so the server should report 3 rows in 2
            // categories.
            categories[1] = "[{\"Count\": \"1\"}, {\"Count\": \"1\"}]";
            categories[20] = "[{\"Count\": \"1\"}]";

            var response = Send(token, categories);
            // The message is passed as the assertion text, so a failed status shows the server's
            // reason.
            Assert.True(response.status, response.message);
            Assert.Equal("Project 'Test Project' received: 3 rows in 2 categories", response.message);
        }

        /// <summary>
        /// Shared with NoServerTests; the array must hold at least 61 entries or the indexing
        /// throws.
        /// </summary>
        internal static Responses.ProjectSendResponse Send(string token, string[] c) =>
            new Send().send(token, c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7], c[8], c[9], c[10], c[11], c[12], c[13], c[14],
                c[15], c[16], c[17], c[18], c[19], c[20], c[21], c[22], c[23], c[24], c[25], c[26], c[27], c[28], c[29], c[30],
                c[31], c[32], c[33], c[34], c[35], c[36], c[37], c[38], c[39], c[40], c[41], c[42], c[43], c[44], c[45], c[46],
                c[47], c[48], c[49], c[50], c[51], c[52], c[53], c[54], c[55], c[56], c[57], c[58], c[59], c[60], "7", "Test Project");
    }

    public class NoServerTests : InWorkFolder
    {
        [Fact]
        public void Send_and_login_report_failure_where_no_server_answers()
        {
            // No server runs outside the server collection, so the request cannot connect.
            var response = ServiceTests.Send("token", new string[61]);

            Assert.False(response.status);
            Assert.False(string.IsNullOrEmpty(response.message));
            // Login also reports failure through Status rather than throwing.
            Assert.False(AuthMethods.Login(ServerFixture.Email, ServerFixture.Password).Status);
        }

        [Fact]
        public void Send_reports_failure_where_the_server_answers_an_empty_body()
        {
            // A bare listener on the add-in's base address answers the single request with status
            // 500 and no body.
            using var listener = new HttpListener { Prefixes = { Global.BaseAddress() } };
            listener.Start();
            listener.GetContextAsync().ContinueWith(t =>
            {
                t.Result.Response.StatusCode = 500;
                t.Result.Response.Close();
            });

            var response = ServiceTests.Send("token", new string[61]);

            Assert.False(response.status);
            Assert.Contains("empty", response.message);
        }
    }
}
