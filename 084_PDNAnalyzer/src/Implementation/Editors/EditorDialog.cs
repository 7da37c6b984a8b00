using System.Windows.Forms;
using PDNA.DataModel;

namespace PDNAnalyzer.Implementation.Editors
{
    /// <summary>
    /// Shows an editor control (the net picker, the model editor) as a dialog closed by its own OK and Cancel
    /// buttons.
    /// </summary>
    internal static class EditorDialog
    {
        public static DialogResult Show(Control editor, Button acceptButton, Button cancelButton, string caption)
        {
            using (var form = new Form())
            {
                form.Text = caption;
                form.ClientSize = editor.Size;
                form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                editor.Dock = DockStyle.Fill;
                form.Controls.Add(editor);
                form.AcceptButton = acceptButton;
                form.CancelButton = cancelButton;
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// The board's net the user picks, starting from the current one; null when cancelled or none is picked.
        /// </summary>
        public static NetObject PickNet(SimulatorManager simulator, NetObject current, bool pickingGround)
        {
            using (var editor = new PickNetEditor())
            {
                editor.Init(simulator.Nets, current?.Name, pickingGround, !pickingGround, null);
                if (Show(editor, editor.AcceptButton, editor.CancelButton, pickingGround ? "Pick Ground Net" : "Pick Power Net") != DialogResult.OK)
                {
                    return null;
                }
                return simulator.GetNetObject(editor.GetPickedNetName());
            }
        }
    }
}
