/*
 * Decides how a request to a service URL should pass through the system proxy. It returns the mode
 * and fills the proxy address and credentials through out parameters. Loopback and bypassed URLs
 * use no proxy. Otherwise FindCred looks for a login, first in the proxy's own credentials and
 * then in the Windows credential store under the proxy's host names.
 */
using CredentialManagement;
using System;
using System.Net;

namespace Melnotro.Vcs.Git
{
    class Proxy
    {
        internal static WebProxyMode GetProxyInfo(Uri serviceUrl, out Uri proxyAddr, out string proxyUser, out string proxyPass)
        {
            // Defaults are no address and empty user and password; NoProxy callers receive exactly
            // these.
            proxyAddr = null;
            proxyUser = proxyPass = "";

            if (serviceUrl.IsLoopback)
            {
                return WebProxyMode.NoProxy;
            }

            var proxy = WebRequest.GetSystemWebProxy();
            if (proxy.IsBypassed(serviceUrl))
            {
                return WebProxyMode.NoProxy;
            }

            // The proxy address is recorded before the credential lookup, so ProxyNoAuth still
            // reports it.
            proxyAddr = proxy.GetProxy(serviceUrl);

            var creds = FindCred(proxy, serviceUrl.AbsoluteUri);
            // A credential with an empty user name counts as none.
            if (creds != null && !string.IsNullOrEmpty(creds.Username))
            {
                proxyUser = creds.Username;
                proxyPass = creds.Password;
                return WebProxyMode.ProxyWithAuth;
            }

            return WebProxyMode.ProxyNoAuth;
        }

        static Credential FindCred(IWebProxy proxy, string targetUrl)
        {
            if (proxy != null)
            {
                var serverUri = proxy.GetProxy(new Uri(targetUrl));
                if (serverUri != null)
                {
                    // The proxy's own credentials for the proxy URI are tried first, with an empty
                    // auth type.
                    var netCred = proxy.Credentials == null
                        ? null
                        : proxy.Credentials.GetCredential(serverUri, "");

                    if (netCred != null)
                    {
                        return new Credential(netCred.UserName, netCred.Password);
                    }

                    // Stored credentials are then tried under the authority (host plus a
                    // non-default port, e.g. "proxy.local:8080"), then the DNS-safe host, then the
                    // host. The first target that exists and loads wins.
                    var newCred = new Credential { Target = serverUri.Authority };
                    if (newCred.Exists() && newCred.Load())
                    {
                        return newCred;
                    }

                    newCred = new Credential { Target = serverUri.DnsSafeHost };
                    if (newCred.Exists() && newCred.Load())
                    {
                        return newCred;
                    }

                    newCred = new Credential { Target = serverUri.Host };
                    if (newCred.Exists() && newCred.Load())
                    {
                        return newCred;
                    }
                }
            }

            return null;
        }
    }
}
