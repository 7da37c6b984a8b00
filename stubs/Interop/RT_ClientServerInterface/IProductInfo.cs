// Stand-in for the host's interop interface RT_ClientServerInterface.IProductInfo.
namespace RT_ClientServerInterface
{
    public interface IProductInfo
    {
        bool TryGetValue(string argSection, string argName, out string argValue);

        bool SupportsUIFeature(string argFeature, bool argDefault);
        string GetValue(string argSection, string argName);
    }
}
