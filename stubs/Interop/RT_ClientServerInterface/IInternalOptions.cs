// Stand-in for the host's interop interface RT_ClientServerInterface.IInternalOptions.
namespace RT_ClientServerInterface
{
    public interface IInternalOptions
    {
        bool OptionExists(string argName);
        bool ReadBoolean(string argName);
        int ReadInteger(string argName);
        bool ReadFeatureBoolean(string argName, bool defaultValue);
        void RegisterBoolean(string argName, bool defaultValue, string description);
        int ReadFeatureInteger(string name, int defaultValue);
    }
}
