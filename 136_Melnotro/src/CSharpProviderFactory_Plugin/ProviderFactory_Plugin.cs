using System.Runtime.InteropServices;
using Melnotro.Vcs.SVN.Unicode;

namespace CSharpProviderFactory_Plugin
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ProviderFactory_Plugin : IProviderFactory_Plugin
    {
        /// <summary>
        /// Entry point the host calls to create the Subversion provider's project.
        /// </summary>
        public object InvokeProviderFactory(DXP.IClient client)
        {
            return new SVNVcsProject();
        }
    }
}
