/*
 * Exposes release vault paths for component symbols and footprints, plus an initialization call.
 */
namespace Melnotro.WSM.Dialogs.LibraryDialog.Interfaces
{
    public interface IVaultSettingsStorage
    {
        string ComponentsSymbolReleaseVaultPath { get; }
        string ComponentsFootprintReleaseVaultPath { get; }

        void Initialize();
    }
}
