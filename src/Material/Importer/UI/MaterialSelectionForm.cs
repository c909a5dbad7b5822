/*
 * Shows the given materials in a checked list, where one click toggles a check. On OK it copies
 * the checked items into SelectedMaterials before setting DialogResult to OK. Cancel or Esc closes
 * with Cancel and leaves SelectedMaterials as the empty list it starts with.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Material.Importer.Model;

namespace Material.Importer.UI
{
    /// <summary>
    /// Lists the catalogue's materials with check boxes; SelectedMaterials holds the ones checked
    /// when OK is pressed.
    /// </summary>
    public class MaterialSelectionForm : Form
    {
        internal readonly CheckedListBox materialsListBox = new CheckedListBox { Left = 10, Top = 10, Width = 660, Height = 360, CheckOnClick = true };
        internal readonly Button okButton = new Button { Text = "OK", Left = 515, Top = 380, Width = 75 };
        internal readonly Button cancelButton = new Button { Text = "Cancel", Left = 595, Top = 380, Width = 75, DialogResult = DialogResult.Cancel };

        public MaterialSelectionForm(List<MaterialData> materials)
        {
            Text = "Cyvivia BOQ - Materials";
            ClientSize = new System.Drawing.Size(680, 415);
            StartPosition = FormStartPosition.CenterScreen;
            // Each row shows the text of the item's ToString.
            materialsListBox.Items.AddRange(materials.Cast<object>().ToArray());
            Controls.AddRange(new Control[] { materialsListBox, okButton, cancelButton });
            CancelButton = cancelButton;
            okButton.Click += (sender, e) =>
            {
                // CheckedItems is read at the moment OK is pressed, in list order, so later
                // changes to the list do not reach SelectedMaterials.
                SelectedMaterials = materialsListBox.CheckedItems.Cast<MaterialData>().ToList();
                DialogResult = DialogResult.OK;
            };
        }

        public List<MaterialData> SelectedMaterials { get; private set; } = new List<MaterialData>();
    }
}
