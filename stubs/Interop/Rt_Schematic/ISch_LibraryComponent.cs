// Stand-in for the host's interop interface Rt_Schematic.ISch_LibraryComponent.
namespace Rt_Schematic
{
    public interface ISch_LibraryComponent : ISch_Component
    {
        void ShowInVaultExplorer();
        RT_ComponentSearch.TReplaceComponentResult ChooseFromLibrary();
        void ValidateLink();
        void ShowLibraryInExplorer();
        void EditPins(ISch_Pin[] pins);
    }
}
