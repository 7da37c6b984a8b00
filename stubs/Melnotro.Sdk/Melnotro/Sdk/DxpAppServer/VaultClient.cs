// Stand-in for the host SDK's vault service client Melnotro.Sdk.DxpAppServer.VaultClient: the vault here reports no optional features.
using System;
using Melnotro.Sdk.DxpAppServer.Contracts;

namespace Melnotro.Sdk.DxpAppServer
{
    public class VaultClient
    {
        private readonly Func<string> sessionId;

        public VaultClient(string url, Func<string> sessionId)
        {
            Url = url;
            this.sessionId = sessionId;
        }

        public string Url { get; }

        public VaultInfo GetVaultInfo() => new VaultInfo { Parameters = new string[0] };
    }
}
