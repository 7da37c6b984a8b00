// Stand-in for the host's interop interface RT_PCB.IPCB_SpecctraDSNFile.
namespace RT_PCB
{
    public interface IPCB_SpecctraDSNFile
    {
        bool IsValidSpecctraDSNFile(string path);
    }
}
