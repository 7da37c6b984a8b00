/*
 * Gathers the board, vault and schematic helpers with the factory, hosting, analytics,
 * project-parameter, settings and UI services into one object. A provider's data objects then take
 * a single dependency, which also carries everything IDataObjectHelper declares.
 */
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;

namespace Melnotro.Designer.InteractiveProperties.Common;

/// <summary>
/// The services a provider's data objects need, handed on as one dependency.
/// </summary>
public interface IEdpDataObjectHelper : IDataObjectHelper
{
    IPcbHelperService PcbHelperService { get; }
    IVaultHelperService VaultHelperService { get; }
    ISchHelperService SchHelperService { get; }

    IDataObjectFactory DataObjectFactory { get; }
    IHostingInteractionService HostingInteractionService { get; }
    IAnalyticsService AnalyticsService { get; }
    IProjectParametersService ProjectParametersService { get; }
    ISettingsService SettingsService { get; }
    IUiService UiService { get; }
}
