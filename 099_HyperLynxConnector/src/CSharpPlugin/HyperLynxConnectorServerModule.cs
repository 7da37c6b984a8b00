using System.Windows.Forms;
using System.Windows.Forms.Integration;
using DXP;
using HyperLynxConnector;
using HyperLynxConnector.WPF;
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    /// <summary>
    /// The connector's server module; the host asks for its panel by name.
    /// </summary>
    public class HyperLynxConnectorServerModule : ServerModule
    {
        public HyperLynxConnectorServerModule(IClient client) : base(client, "HyperLynxConnector")
        {
        }

        /// <summary>The panel's state, which the panel fills from the current board.</summary>
        public HyperLynxConnectorViewModel ViewModel { get; } = new HyperLynxConnectorViewModel();

        public override IServerView CreateServerView(string argName)
        {
            var form = new ServerPanelForm { Text = "HyperLynx Connector" };
            form.Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = new ConnectorPanel(ViewModel) });
            return new ServerPanelView(form, argName, form.Text);
        }

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName) => null;
    }
}
