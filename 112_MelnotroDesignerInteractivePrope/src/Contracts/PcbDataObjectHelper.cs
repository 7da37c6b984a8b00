/*
 * Gathers ten injected services behind the IPcbDataObjectHelper contract, so a data object needs
 * one dependency instead of ten. The constructor copies each argument into a get-only property,
 * and those properties never change afterwards. There is no logic here beyond that hand-off;
 * consumers read whichever service they need from the shared instance.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts
{
    public class PcbDataObjectHelper : IPcbDataObjectHelper
    {
        /// <summary>
        /// Each argument is stored exactly as given and nulls are not rejected, so a missing
        /// service shows up only when a consumer reads that property and calls through it.
        /// </summary>
        public PcbDataObjectHelper(
            IAnalyticsService analyticsService,
            IDataObjectFactory dataObjectFactory,
            IHostingInteractionService hostingInteractionService,
            IProjectParametersService projectParametersService,
            ISettingsService settingsService,
            IUiService uiService,
            IPcbHelperService pcbHelperService,
            IVaultHelperService vaultHelperService,
            ISchHelperService schHelperService,
            IOutlineVerticesUpdateService outlineVerticesUpdateService)
        {
            AnalyticsService = analyticsService;
            DataObjectFactory = dataObjectFactory;
            HostingInteractionService = hostingInteractionService;
            ProjectParametersService = projectParametersService;
            SettingsService = settingsService;
            UiService = uiService;
            PcbHelperService = pcbHelperService;
            VaultHelperService = vaultHelperService;
            SchHelperService = schHelperService;
            OutlineVerticesUpdateService = outlineVerticesUpdateService;
        }

        #region Public properties

        /// <summary>
        /// All ten properties are get-only, so the set of services is fixed for the lifetime of the
        /// helper.
        /// </summary>
        public IAnalyticsService AnalyticsService { get; }
        public IDataObjectFactory DataObjectFactory { get; }
        public IHostingInteractionService HostingInteractionService { get; }
        public IProjectParametersService ProjectParametersService { get; }
        public ISettingsService SettingsService { get; }
        public IUiService UiService { get; }
        public IPcbHelperService PcbHelperService { get; }
        public IVaultHelperService VaultHelperService { get; }
        public ISchHelperService SchHelperService { get; }
        public IOutlineVerticesUpdateService OutlineVerticesUpdateService { get; }

        #endregion
    }
}
