// Stand-in for the host's interop interface RT_ClientServerInterface.IOptionsManager.
namespace RT_ClientServerInterface
{
    public interface IOptionsManager
    {
        IOptionsReader GetOptionsReader(string serverName, string fileName);
        IOptionsWriter GetOptionsWriter(string serverName);
        IOptionsReader GetGlobalOptionsReader(string scope);
        IOptionsWriter GetGlobalOptionsWriter(string scope);
        IOptionsWriter GetOptionsWriter_ForIniFile(string fileName);
    }
}
