// Stand-in for the host SDK's in-use service contract Melnotro.Sdk.DxpAppServer.Contracts.InUseService.DocumentStateRequest: a document and the last version the client knows.
using System;
using System.Collections.Generic;

namespace Melnotro.Sdk.DxpAppServer.Contracts.InUseService
{
    public class DocumentStateRequest
    {
        public string RelativePath { get; set; }
        public long? LatestKnownVersion { get; set; }
    }
}
