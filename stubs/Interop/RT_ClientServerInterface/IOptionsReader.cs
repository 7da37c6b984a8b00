// Stand-in for the host's interop interface RT_ClientServerInterface.IOptionsReader.
namespace RT_ClientServerInterface
{
    public interface IOptionsReader
    {
        string ReadString(string section, string name, string defaultValue);
        bool ReadBoolean(string section, string name, bool defaultValue);
        int ReadInteger(string section, string name, int defaultValue);
        double ReadDouble(string section, string name, double defaultValue);
        bool SectionExists(string section);
        bool ValueExists(string section, string name);
    }
}
