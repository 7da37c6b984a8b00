// Stand-in for the host's interop interface RT_ClientServerInterface.IOptionsWriter.
namespace RT_ClientServerInterface
{
    public interface IOptionsWriter
    {
        void WriteString(string section, string name, string value);
        void WriteBoolean(string section, string name, bool value);
        void WriteInteger(string section, string name, int value);
        void WriteDouble(string section, string name, double value);
        void Flush();
    }
}
