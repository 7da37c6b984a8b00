using System.Linq;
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
        /// The edited copy of the model (only the category's values, where one is given); null when cancelled.
        /// </summary>
        public static T Edit<T>(T model, string caption, string category = null) where T : class
        {
            using (var editor = new ModelEditor())
            {
                editor.Init(model, null, null, category);
                return Show(editor, editor.AcceptButton, editor.CancelButton, caption) == DialogResult.OK ? (T)editor.Model : null;
            }
        }

        /// <summary>
        /// The edited copy of a device on a component with pins on the power and ground nets, its terminals on those
        /// pins; null when cancelled or no component is chosen.
        /// </summary>
        public static PowerGroundCompPinModel EditPinModel(SimulatorManager simulator, PowerGroundCompPinModel model, NetObject powerNet, NetObject groundNet, string caption)
        {
            var components = simulator.Components.Where(x => x.Pins.Any(p => p.Net == powerNet.Name) && x.Pins.Any(p => p.Net == groundNet.Name));
            using (var editor = new ModelEditor())
            {
                editor.Init(model, components, model.PowerTerminal?.Component);
                if (Show(editor, editor.AcceptButton, editor.CancelButton, caption) != DialogResult.OK || editor.PickedComponent == null)
                {
                    return null;
                }
                var edited = (PowerGroundCompPinModel)editor.Model;
                edited.PowerTerminal = TerminalModelUtils.CreateTerminalModel(powerNet, editor.PickedComponent, null);
                edited.GroundTerminal = TerminalModelUtils.CreateTerminalModel(groundNet, editor.PickedComponent, null);
                return edited;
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
