namespace Melnotro.Common.Dialogs.FabricationDialog.Infrastructure
{
    /// <summary>
    /// Holds the fabrication output settings that the settings view models edit; the PCB
    /// repository extends it.
    /// </summary>
    public interface IGerberSettingsRepositoryBase
    {
    }
}
