using System.Windows.Forms;
using System.Windows.Forms.Integration;
using DXP;
using Melnotro.PinsPanel.ViewModels;
using Melnotro.PinsPanel.Views;
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    /// <summary>
    /// The pins panel's server module; the host asks for its panel by name.
    /// </summary>
    public class PinsPanelServerModule : ServerModule
    {
        public PinsPanelServerModule(IClient client) : base(client, "PinsPanel")
        {
        }

        /// <summary>The pins table the panel shows: the pins of the component its model is set to.</summary>
        public PinsTableViewModel ViewModel { get; } = new PinsTableViewModel();

        public override IServerView CreateServerView(string argName)
        {
            var form = new ServerPanelForm { Text = "Pins" };
            form.Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = new PinsTableView(ViewModel) });
            return new ServerPanelView(form, argName, form.Text);
        }

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName) => null;
    }
}
