/*
 * Lists the preference folder file sections, with eUnknown last.
 */
namespace Melnotro.Sch.Core.Utils
{
    public enum PrefFolderFileSection
    {
        ePreviousLocations,
        ePreferenceLocation,
        eUnknown
    }
}
