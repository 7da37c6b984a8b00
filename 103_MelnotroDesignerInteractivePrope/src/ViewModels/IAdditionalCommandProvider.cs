/*
 * Contract that exposes an array of AdditionalCommandModel entries.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;

public interface IAdditionalCommandProvider
{
    AdditionalCommandModel[] AdditionalCommands { get; }
}
