using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Material.Importer.Methods;
using Material.Importer.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Material.Importer.Tests
{
    /// <summary>The BOQ server stand-in, started for the tests of the "server" collection and stopped after them.</summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string Email = "estimator@boq.local";
        public const string Password = "boq-demo-2026";

        public ServerFixture()
        {
            // Local mode is set before the server starts, as InWorkFolder also does, so the add-in
            // addresses the local server.
            Global.LocalMode = ServerEnum.Local;
            Server = new BoqServer.BoqServer();
            Server.Start();
        }

        public BoqServer.BoqServer Server { get; }

        public void Dispose() => Server.Stop();
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>Each test runs in a fresh working folder, where the add-in's C:\ProgramData\... paths land.</summary>
    public abstract class InWorkFolder
    {
        protected InWorkFolder()
        {
            Global.LocalMode = ServerEnum.Local;
            // A fresh GUID-named folder for each test keeps token files and downloads from
            // carrying over between tests.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "boq-tests", Guid.NewGuid().ToString("N"))).FullName);
        }

        protected static UIApplication OpenSampleHouse()
        {
            var application = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            application.OpenAndActivateDocument(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleHouse.json"));
            return application;
        }

        protected static string StoreToken()
        {
            // Signs in against the running server, so only tests in the server collection can use
            // this.
            var token = AuthMethods.Login(ServerFixture.Email, ServerFixture.Password).Token;
            Directory.CreateDirectory(Global.tokenDirectoryPath);
            // Written with a trailing newline; readers take the first line.
            File.WriteAllText(Global.fullTokenPath, token + Environment.NewLine);
            return token;
        }

        /// <summary>Runs the action once a form of that type is shown, from the modal loop that shows it.</summary>
        protected static void WhenShown<TForm>(Action<TForm> action) where TForm : Form
        {
            // A Windows Forms timer ticks on the thread's message loop, so it fires only while a
            // modal dialog or another loop is pumping messages.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Stopped before the action runs, so a slow or modal action is not entered again
                // by the next tick.
                timer.Stop();
                action(form);
            };
            timer.Start();
        }

        protected static Result Run(string commandClass, UIApplication application)
        {
            // The class is looked up by full name in the add-in's assembly, and the true argument
            // makes an unknown name throw instead of returning null.
            var command = (IExternalCommand)Activator.CreateInstance(typeof(Global).Assembly.GetType(commandClass, true));
            var message = "";
            // The message and element set are not read afterwards; only the result is returned.
            return command.Execute(new ExternalCommandData { Application = application }, ref message, new ElementSet());
        }
    }
}
