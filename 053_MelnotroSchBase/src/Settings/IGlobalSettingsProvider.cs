/*
 * Gives access to one IGlobalSettings, with separate Init and Refresh calls.
 */
namespace Melnotro.Sch.Base.Settings;

public interface IGlobalSettingsProvider
{
    IGlobalSettings GlobalSettings { get; }
    void Init();
    void Refresh();
}
