// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.IDSUserFilter: a user search of the identity service.
namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSUserFilter
    {
        public string AccountId { get; set; }
        public string EMail { get; set; }
        public string FullName { get; set; }
        public string UserName { get; set; }
        public bool Exact { get; set; }
        public string ActivationStatus { get; set; }
        public System.Collections.Generic.List<string> UserIds { get; set; }
        public bool GetExtraData { get; set; }
    }
}
