// Stand-in for the host's interop interface RT_PCB.IPCB_HealthCheckAbsentTTFontsRecord.
namespace RT_PCB
{
    public interface IPCB_HealthCheckAbsentTTFontsRecord : IPCB_HealthCheckRecord
    {
        int GetCount();
        string GetFontName(int argIndex);
    }
}
