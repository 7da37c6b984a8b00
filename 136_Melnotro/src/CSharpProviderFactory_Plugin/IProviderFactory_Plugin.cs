/*
 * Declares the one call a plugin exposes to build a provider factory from a client.
 */
namespace CSharpProviderFactory_Plugin
{
    public interface IProviderFactory_Plugin
    {
        object InvokeProviderFactory(DXP.IClient client);
    }
}
