/*
 * Holds, for one instance, the seven services passed to the constructor along with a fixed set of
 * value converters, formatters, and shape and vault helpers. Three factory fields start out empty.
 * The constructor only stores the service references and does not validate them. Because the class
 * is partial, other parts of the same class can read all of these fields.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes.Vault;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Designer.InteractiveProperties.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    internal partial class Initializer
    {
        /// <summary>
        /// Static, so a single value is shared by every Initializer instance and stays false until
        /// some code sets it; constructing another instance does not reset it.
        /// </summary>
        private static bool isInitialized;

        private readonly IAnalyticsService analyticsService;
        private readonly IColorService colorService;
        private readonly INavigationPcbService navigationPcbService;
        private readonly IPcbHelperService pcbHelperService;
        private readonly ISettingsService settingsService;
        private readonly IVaultHelperService vaultHelperService;
        private readonly IViewRepresentationService viewRepresentationService;
        /// <summary>
        /// The helpers from here down are created once per Initializer, in declaration order and
        /// before the constructor body runs; readonly keeps each reference fixed for the life of
        /// the instance.
        /// </summary>
        private readonly VaultItemService vaultItemService = new VaultItemService();
        private readonly PcbDelayValueConverter delayFormatter = new PcbDelayValueConverter();
        private readonly LengthValueConverter lengthFormatter = new LengthValueConverter();
        private readonly AreaValueConverter areaFormatter = new AreaValueConverter();
        private readonly SquareMilsValueConverter squareMilsFormatter = new SquareMilsValueConverter();
        private readonly PCBCurrentConverter currentFormatter = new PCBCurrentConverter();
        private readonly PCBResistanceConverter resistanceFormatter = new PCBResistanceConverter();
        private readonly SmartNumericDoubleConverter doubleConverter = new SmartNumericDoubleConverter();
        private readonly DoublePercentageConvertor doublePercentageConvertor = new DoublePercentageConvertor();
        private readonly BytePercentageConvertor bytePercentageConvertor = new BytePercentageConvertor();
        private readonly DegreeValueConverter angleDegreeConverter = new DegreeValueConverter();
        private readonly ScaleValueConverter scaleConverter = new ScaleValueConverter();
        private readonly RationValueConverter ratioConverter = new RationValueConverter();
        private readonly AngleConverter angleConverter = new AngleConverter();
        private readonly ShapeService shapeService = new ShapeService();

        /// <summary>
        /// Unlike the fields above, these three are not readonly and neither an initializer nor the
        /// constructor assigns them, so they hold null after construction until other code in the
        /// class sets them.
        /// </summary>
        private AdditionalNetInformationViewModelFactory additionalNetInformationViewModelFactory;
        private PcbComponentDataLoaderFactory componentDataLoaderFactory;
        private PcbReuseBlockDataLoaderFactory reuseBlockDataLoaderFactory;

        public Initializer(IAnalyticsService analyticsService, IColorService colorService, INavigationPcbService navigationPcbService, IPcbHelperService pcbHelperService, ISettingsService settingsService, IVaultHelperService vaultHelperService, IViewRepresentationService viewRepresentationService)
        {
            // Stores each injected service exactly as given; no argument is checked, so a null
            // service only surfaces when a member later uses it.
            this.analyticsService = analyticsService;
            this.colorService = colorService;
            this.navigationPcbService = navigationPcbService;
            this.pcbHelperService = pcbHelperService;
            this.settingsService = settingsService;
            this.vaultHelperService = vaultHelperService;
            this.viewRepresentationService = viewRepresentationService;
        }
    }
}
