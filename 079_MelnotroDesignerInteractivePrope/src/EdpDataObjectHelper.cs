/*
 * Collects nine services behind IEdpDataObjectHelper so that consumers can take one dependency
 * instead of nine. Autofac supplies each constructor argument when the helper is resolved. Because
 * CommonDependencyContainerConfigurator registers the helper as a single instance, all consumers
 * share the same set of service references. Each property is get-only and is set once in the
 * constructor.
 */
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;

namespace Melnotro.Designer.InteractiveProperties.Common;

public class EdpDataObjectHelper : IEdpDataObjectHelper
{
    public EdpDataObjectHelper(
        IPcbHelperService pcbHelperService,
        IVaultHelperService vaultHelperService,
        ISchHelperService schHelperService,

        IDataObjectFactory dataObjectFactory,
        IHostingInteractionService hostingInteractionService,
        IAnalyticsService analyticsService,
        IProjectParametersService projectParametersService,
        ISettingsService settingsService,
        IUiService uiService)
    {
        PcbHelperService = pcbHelperService;
        VaultHelperService = vaultHelperService;
        SchHelperService = schHelperService;

        DataObjectFactory = dataObjectFactory;
        HostingInteractionService = hostingInteractionService;
        AnalyticsService = analyticsService;
        ProjectParametersService = projectParametersService;
        SettingsService = settingsService;
        UiService = uiService;
    }

    /// <summary>
    /// These references cannot be replaced after construction.
    /// </summary>
    public IPcbHelperService PcbHelperService { get; }
    public IVaultHelperService VaultHelperService { get; }
    public ISchHelperService SchHelperService { get; }

    public IDataObjectFactory DataObjectFactory { get; }
    public IHostingInteractionService HostingInteractionService { get; }
    public IAnalyticsService AnalyticsService { get; }
    public IProjectParametersService ProjectParametersService { get; }
    public ISettingsService SettingsService { get; }
    public IUiService UiService { get; }
}
