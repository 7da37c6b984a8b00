/*
 * Proxy choices for Git connections: none, a proxy without sign-in, or a proxy with one.
 */
namespace Melnotro.Vcs.Git
{
    public enum WebProxyMode
    {
        NoProxy,
        ProxyNoAuth,
        ProxyWithAuth
    }
}
