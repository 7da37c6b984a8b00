using PDNAnalyzer.Data;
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

        protected override IServerDocument NewDocumentInstance(string argKind, string argFileName)
        {
            return null;
        }
    }
}
