using PDNAnalyzer.Data;
using PDNAnalyzer.Source_Code;
using RT_ClientServerInterface;

namespace CSharpPlugin
{
    /// <summary>
    /// The analyzer's server module; it keeps the options of the projects it worked on.
    /// </summary>
    public class PDNAnalyzerServerModule : DXP.ServerModule
    {
        public PDNAnalyzerServerModule(IClient client) : base(client, "PDNAnalyzer")
        {
        }

        public static PDNServerOptions PDNServerOptions { get; } = new PDNServerOptions();

        /// <summary>
        /// The host asks for the analyzer's panel by name; it shows the main panel form.
        /// </summary>
        public override IServerView CreateServerView(string argName)
        {
            return new SelvenoPIDCServerPanelView(new SelvenoPIDCMainPanel(), argName, "PDN Analyzer");
        }

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName)
        {
            return null;
        }
    }
}
