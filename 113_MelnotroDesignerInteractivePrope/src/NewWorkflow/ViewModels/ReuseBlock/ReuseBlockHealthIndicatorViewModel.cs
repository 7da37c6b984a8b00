/*
 * Shows the revision state of selected reuse blocks and offers an update to the latest revision.
 * The update action is shown only when the stored flag is set and exactly one checked object is a
 * reuse block with an empty source ID. Running it also needs the design reuse feature flag.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Edp.Interfaces.DataHelpers;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ReuseBlock;


internal class ReuseBlockHealthIndicatorViewModel : HealthIndicatorViewModelBase
{
    public ReuseBlockHealthIndicatorViewModel(IReadOnlyList<PcbReuseBlockDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData, IColorService colorService, IVaultHelperService vaultHelperService)
        : base(dataObjects, propertiesSharedData, colorService, vaultHelperService)
    {
    }

    public override string PropertyNameString => Properties.Resources.RevisionState;


    private bool showUpdate;
    public override bool ShowUpdate
    {
        // The stored flag alone cannot show the button. The selection must also qualify.
        get => showUpdate && DataObjectSupportsUpdate;
        set => Set(ref showUpdate, value);
    }

    protected override void UpdateToLatestRevision()
    {
        if (FirstObjectUnchecked is PcbReuseBlockDataObject dataObject)
        {
            dataObject.UpdateToLatestRevision();
        }
    }

    protected override bool CanUpdateToLatestRevision()
    {
        // The feature toggle is read on every call. Turning the feature off disables the command
        // even while ShowUpdate is true.
        if (!InternalOptionsHelper.GetFeatureIsEnabled("System.DesignReuse2.0"))
        {
            return false;
        }

        return DataObjectSupportsUpdate;
    }

    /// <summary>
    /// This is true only for a single checked reuse block whose SourceUniqueID is null or empty.
    /// For example, two checked blocks give false, and so does one block with a source ID.
    /// </summary>
    private bool DataObjectSupportsUpdate => DataObjectsChecked.Count() == 1 && GetFromFirstObjectChecked(first => first is 
        PcbReuseBlockDataObject obj && string.IsNullOrEmpty(obj.SourceUniqueID));
}
