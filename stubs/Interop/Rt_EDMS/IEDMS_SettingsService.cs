// Stand-in for the host's interop interface Rt_EDMS.IEDMS_SettingsService.
namespace Rt_EDMS
{
    public interface IEDMS_SettingsService
    {
        bool GetSetting(string argName, out string argValue, out string argRevision);
    }
}
