/*
 * Collects an e-mail and password and sends them through AuthMethods.Login when Login is clicked.
 * A failed reply shows the server's message, or a default one, and leaves the form open for
 * another try. A successful reply saves the token and sets DialogResult, which closes a form shown
 * with ShowDialog.
 */
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Material.Importer.Methods;
using Material.Importer.Utils;

namespace Material.Importer.UI
{
    /// <summary>
    /// Signs in to the web service. A successful login stores the token as the first line of
    /// Global.fullTokenPath and closes with OK; closing the form any other way is a cancel.
    /// </summary>
    public class LoginForm : Form
    {
        internal readonly TextBox emailTextBox = new TextBox { Left = 100, Top = 20, Width = 220 };
        internal readonly TextBox passwordTextBox = new TextBox { Left = 100, Top = 55, Width = 220, UseSystemPasswordChar = true };
        internal readonly Button loginButton = new Button { Text = "Login", Left = 245, Top = 95, Width = 75 };

        public LoginForm()
        {
            Text = "Cyvivia BOQ - Login";
            ClientSize = new System.Drawing.Size(345, 135);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Text = "E-mail", Left = 20, Top = 23, Width = 75 });
            Controls.Add(new Label { Text = "Password", Left = 20, Top = 58, Width = 75 });
            Controls.AddRange(new Control[] { emailTextBox, passwordTextBox, loginButton });
            // Pressing Enter in either text box clicks Login.
            AcceptButton = loginButton;
            loginButton.Click += (sender, e) => LoginClick();
        }

        private void LoginClick()
        {
            var response = AuthMethods.Login(emailTextBox.Text, passwordTextBox.Text);
            // A null response and a Status other than true both count as failure.
            if (response?.Status != true)
            {
                TaskDialog.Show("Error", response?.Message ?? "Failed to login!");
                return;
            }

            // Makes sure the folder exists so the write does not fail on a missing folder; the
            // write then replaces any earlier token.
            Directory.CreateDirectory(Global.tokenDirectoryPath);
            File.WriteAllText(Global.fullTokenPath, response.Token + System.Environment.NewLine);
            DialogResult = DialogResult.OK;
        }
    }
}
