/*
 * Holds the settings service and the four value formatters, and hands them to each
 * AdditionalNetInformationViewModel it builds. The owner, the selected objects and the shared
 * panel data change per call, so only those are passed to Create. Every section built by one
 * factory therefore uses the same formatter instances and the same settings store for its
 * favorites.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;

internal class AdditionalNetInformationViewModelFactory
{
    private readonly ISettingsService settingsService;

    private readonly PcbDelayValueConverter delayFormatter;
    private readonly LengthValueConverter lengthFormatter;
    private readonly PCBCurrentConverter currentFormatter;
    private readonly PCBResistanceConverter resistanceFormatter;

    public AdditionalNetInformationViewModelFactory(ISettingsService settingsService,
                                                    PcbDelayValueConverter delayFormatter,
                                                    LengthValueConverter lengthFormatter, PCBCurrentConverter currentFormatter,
                                                    PCBResistanceConverter resistanceFormatter)
    {
        this.settingsService = settingsService;

        this.delayFormatter = delayFormatter;
        this.lengthFormatter = lengthFormatter;
        this.currentFormatter = currentFormatter;
        this.resistanceFormatter = resistanceFormatter;
    }

    /// <summary>
    /// Returns a new view model on every call. Favorites are still shared between instances,
    /// because they are read from and written to the settings store under the type-based section
    /// name.
    /// </summary>
    public AdditionalNetInformationViewModel Create(NetInformationViewModel owner,
                                                    IReadOnlyList<PcbPrimitiveDataObject> dataObjects,
                                                    PcbPropertiesSharedData propertiesSharedData)
    {
        return new AdditionalNetInformationViewModel(owner, dataObjects, this.settingsService, this.delayFormatter, this.lengthFormatter,
                                                     this.currentFormatter, this.resistanceFormatter, propertiesSharedData);
    }
}
