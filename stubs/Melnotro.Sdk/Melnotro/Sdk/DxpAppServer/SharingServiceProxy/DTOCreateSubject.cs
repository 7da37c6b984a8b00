// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.SharingServiceProxy.DTOCreateSubject: a file to share and with whom.
using System;

namespace Melnotro.Sdk.DxpAppServer.SharingServiceProxy
{
    public class DTOCreateSubject
    {
        public string Description { get; set; }
        public string Name { get; set; }
        public DateTime OriginalTimestamp { get; set; }
        public string Type { get; set; }
        public string SourceId { get; set; }
        public AccessRight AccessRight { get; set; }
        public string[] ShareToUsernames { get; set; }
        public SharingControl SharingControl { get; set; }
    }
}
