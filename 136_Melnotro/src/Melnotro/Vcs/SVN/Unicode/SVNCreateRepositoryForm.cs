/*
 * Edits a CreateRepositorySettings in a dialog with a folder box, a Berkeley DB check box and OK
 * and Cancel buttons. SetStateControls fills the controls from the settings and GetStateControls
 * writes them back, so edits reach the settings only if GetStateControls is called after the
 * dialog closes.
 */
using System.Windows.Forms;

namespace Melnotro.Vcs.SVN.Unicode
{
    /// <summary>Asks for the folder of a new file repository and its storage kind.</summary>
    public class SVNCreateRepositoryForm : Form
    {
        private readonly TextBox folder = new TextBox { Dock = DockStyle.Top };
        private readonly CheckBox typeIsBDB = new CheckBox { Dock = DockStyle.Top, Text = "Berkeley DB" };

        public SVNCreateRepositoryForm()
        {
            Text = "Create SVN Repository";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.AddRange(new Control[] { typeIsBDB, folder, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void SetStateControls(CreateRepositorySettings settings)
        {
            folder.Text = settings.Folder;
            typeIsBDB.Checked = settings.TypeIsBDB;
        }

        public void GetStateControls(CreateRepositorySettings settings)
        {
            // Nothing is checked here: an empty or relative folder is written back exactly as
            // typed.
            settings.Folder = folder.Text;
            settings.TypeIsBDB = typeIsBDB.Checked;
        }
    }
}
