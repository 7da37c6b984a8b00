// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.IDSParameter: a name/value pair of an identity service record.
namespace Melnotro.Sdk.DxpAppServer
{
    public class IDSParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
