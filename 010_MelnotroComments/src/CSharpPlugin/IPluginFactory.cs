using RT_ClientServerInterface;

using Autofac;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.Contracts.Model;
using static Melnotro.Comments.Helpers.ExtensionsInternal;

namespace CSharpPlugin
{
    /// <summary>
	/// This interface is required by delphi plugin adapter
	/// </summary>
    public interface IPluginFactory
    {
        /// <summary>
        /// Entry point through which the host passes its client interface and receives the plugin
        /// object.
        /// </summary>
        object InvokePluginFactory(IClient serverInterface);
    }
}
