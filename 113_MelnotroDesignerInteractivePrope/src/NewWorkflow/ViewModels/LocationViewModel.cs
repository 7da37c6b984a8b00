/*
 * Builds the location section of the PCB property panel for a selection of primitives, combining
 * an optional position editor and an optional rotation editor over the same objects. The
 * constructor creates each child only when every selected object supports it, and subscribes to
 * its LocationChanged event so that edits there notify dependent properties. The lock flag is held
 * here, written through the shared update strategy, and pushed into both children when it changes.
 * Refresh, release and search requests are forwarded to whichever children exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Location;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.OutlineVertices;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class LocationViewModel : PropertyViewModelBase<PcbPrimitiveDataObject>
{
    /// <summary>
    /// Matched by type GUID, so changing position, rotation or the lock flag also asks the
    /// outline-vertices view model to refresh.
    /// </summary>
    private static readonly Guid[] DependentPropertyIds = { typeof(OutlineVerticesViewModel).GUID };

    private readonly LengthValueConverter lengthFormatter;
    private readonly SmartNumericDoubleConverter doubleConverter;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    private PositionViewModel? positionViewModel;
    private RotationViewModel? rotationViewModel;

    public LocationViewModel(IReadOnlyList<PcbPrimitiveDataObject> dataObjects, LengthValueConverter lengthFormatter, SmartNumericDoubleConverter doubleConverter, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        this.doubleConverter = doubleConverter;
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;

        SetupLocationItems();
    }

    public override string PropAutomationId => "Location";

    public override void ReleaseDataObjects()
    {
        // The children are released before the base, and each child received its own array of the
        // same data objects when it was built.
        PositionViewModel?.ReleaseDataObjectsBase();
        RotationViewModel?.ReleaseDataObjectsBase();

        base.ReleaseDataObjectsBase();
    }

    private void OnLocationChanged(object sender, EventArgs e)
    {
        InvokeNotifyDependentProperties();
    }

    public bool IsLockedDefined => GetIsPropertyValueDefined<bool>(static o => o.Locked);

    public bool IsLocked
    {
        // Reads only the first checked object, so with a mixed selection the shown value comes
        // from that object alone.
        get => DataObjectsChecked.First().Locked;
        set
        {
            // Writes the flag to every selected object through the update strategy, raises change
            // for both the value and its defined state, refreshes the children, then notifies
            // dependent properties.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.Locked = value, PropertyId, nameof(PcbPrimitiveDataObject.Locked));
            OnPropertyChanged(nameof(IsLocked));
            OnPropertyChanged(nameof(IsLockedDefined));
            PositionViewModel?.Update();
            RotationViewModel?.Update();
            InvokeNotifyDependentProperties();
        }
    }

    public PositionViewModel? PositionViewModel
    {
        get => positionViewModel;
        private set => Set(ref positionViewModel, value);
    }

    public RotationViewModel? RotationViewModel
    {
        get => rotationViewModel;
        private set => Set(ref rotationViewModel, value);
    }

    public override Guid[] DependentPropertiesIds => DependentPropertyIds;

    public override void Update()
    {
        PositionViewModel?.Update();
        RotationViewModel?.Update();

        // An empty property name tells WPF bindings that every property of this object changed,
        // and by then the children have already re-read their values.
        OnPropertyChanged(string.Empty);   // Force refresh
    }

    private IEnumerable<ILocationItemViewModelBase> EnumerateLocationPropertyItems()
    {
        if (PositionViewModel is not null)
        {
            yield return PositionViewModel;
        }
        if (RotationViewModel is not null)
        {
            yield return RotationViewModel;
        }
    }

    /// <summary>
    /// Search text comes only from the children; with neither child present the sequence is empty.
    /// </summary>
    protected override IEnumerable<string?> GetSearchableStrings() => EnumerateLocationPropertyItems().SelectMany(i => i.GetSearchableStrings());

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

    private void SetupLocationItems()
    {
        // All is true for an empty selection, so an empty list still creates both children; a
        // single object lacking the interface leaves that child null, e.g. one located and one
        // unlocated primitive give no position editor.
        if (DataObjectsUnchecked.All(o => o is IPcbPrimitiveWithLocation))
        {
            PositionViewModel = new PositionViewModel(this, DataObjectsUnchecked.Cast<IPcbPrimitiveWithLocation>().ToArray(), lengthFormatter, updateStrategy);
            PositionViewModel.LocationChanged += OnLocationChanged;
        }
        if (DataObjectsUnchecked.All(o => o is IPcbPrimitiveWithRotation))
        {
            RotationViewModel = new RotationViewModel(this, DataObjectsUnchecked.Cast<IPcbPrimitiveWithRotation>().ToArray(), doubleConverter, updateStrategy);
            RotationViewModel.LocationChanged += OnLocationChanged;
        }
    }
}
