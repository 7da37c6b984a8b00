/*
 * Lets the user pick one folder of a repository. Run asks SVNProxy for the folders under the given
 * module for the connection, lists them in a dialog, and on OK with a selection writes the chosen
 * item back into module. Cancel, closing the dialog, or OK with nothing selected returns false and
 * leaves module as it was.
 */
using System.Windows.Forms;

namespace Melnotro.Vcs.SVN.Unicode
{
    /// <summary>Lists the folders of a repository to choose one.</summary>
    public class SVNModuleSelectForm : Form
    {
        private readonly ListBox modules = new ListBox { Dock = DockStyle.Fill };

        public SVNModuleSelectForm()
        {
            Text = "Select SVN Folder";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.AddRange(new Control[] { modules, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>True when a folder was chosen; it is then in module.</summary>
        public static bool Run(SVNConnectionString connectionString, ref string module)
        {
            using (var form = new SVNModuleSelectForm())
            {
                // A null module is sent as an empty string.
                var list = SVNProxy.GetInstance().GetModuleList(connectionString, module ?? string.Empty);
                // A null list counts as zero items, so the dialog then opens empty.
                for (int i = 0, count = list?.GetCount() ?? 0; i < count; i++)
                {
                    form.modules.Items.Add(list.GetItems(i));
                }

                if (form.ShowDialog() != DialogResult.OK || form.modules.SelectedItem == null)
                {
                    return false;
                }

                module = (string)form.modules.SelectedItem;
                return true;
            }
        }
    }
}
