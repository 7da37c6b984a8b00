/*
 * Extends the off-sheet connector view model for harness wire breaks, adding Name,
 * PrimaryColorName, the linked compound wire and a wire synchronization command.
 * NeedsSynchronization is computed lazily from the compound wire and cached in a nullable field,
 * and Unload and OnReload clear that field so the next read asks again. The command's can-execute
 * test reads the same value. A color change also rewrites PrimaryColorName from the new color, and
 * running the synchronization raises a Color change afterwards.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views;

using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using global::InteractiveProperties.Providers.Harness.Views.ViewModels;
using global::InteractiveProperties.Providers.SCH.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using SCHInterfaces;
using global::InteractiveProperties.Providers.Harness.Views.Behaviors;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using global::InteractiveProperties.Providers.Harness.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;

/// <summary>
/// The ViewModel class for the HarnessWireBreak object.
/// </summary>
public class SchHarnessWireBreakViewModel : SchOffSheetConnectorViewModel, ICompoundWireSynchronizer
{
    #region Constructor --------------------------------------------
    /// <summary>
    /// Both services are forwarded to the base constructor; none are stored here.
    /// </summary>
    public SchHarnessWireBreakViewModel(INavigationSchService navigationSchService
        , IAnalyticsService analyticsService
        ) : base(navigationSchService, analyticsService)
    {
    }

    /// <summary>
    /// Created once and cached; execute passes this instance as the ICompoundWireSynchronizer, and
    /// can-execute treats a null NeedsSynchronization as false.
    /// </summary>
    public ICommand SynchronizeWiresCommand => synchronizeWiresCommand ?? (synchronizeWiresCommand = new RelayCommand(_ => SynchronizeWires(this), p => NeedsSynchronization ?? false, nameof(SynchronizeWiresCommand), this));

    /// <summary>
    /// In multi-selection mode this is false. Otherwise a cached non-null value is returned; if the
    /// cache is null, the compound wire is asked and its answer is stored. A null answer, as with
    /// no compound wire, reads as false but leaves the cache null, so the next read asks again.
    /// Assigning null clears the cache and raises PropertyChanged.
    /// </summary>
    [HiddenForMultiselection]
    public bool? NeedsSynchronization { get => !MultiSelectionMode ? needsSynchronization ?? (needsSynchronization = CompoundWire?.GetNeedsSynchronization()) ?? false : false; set { needsSynchronization = value; OnPropertyChanged(nameof(NeedsSynchronization)); } }

    public override string DefaultFocusedPropertyName => nameof(Name);

    /// <summary>
    /// The base handling runs first, then PrimaryColorName is set from ColorHelper's name for the
    /// new value, through its guarded setter, so the name is written to the data objects as well.
    /// </summary>
    protected override void ColorChanging(UInt32 newValue)
    {
        base.ColorChanging(newValue);

        var colorName = Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Helpers.ColorHelper.ColorName(newValue);
        PrimaryColorName = colorName;
    }
    #endregion Constructor --------------------------------------------

    #region Public properties --------------------------------------------

    /// <summary>
    /// Not cached: each read goes through GetCompoundWire, and the result is null when no data
    /// objects are set.
    /// </summary>
    public IHarnessCompoundWire CompoundWire => GetCompoundWire();
    public string Name
    {
        get { return GetName(); }
        set
        {
            // While SetName runs, a nested assignment of Name is dropped; finally clears the flag
            // even when the write throws. PrimaryColorName uses the same guard.
            if (!supressName)
            {
                try
                {
                    supressName = true;
                    SetName(value);
                }
                finally
                {
                    supressName = false;
                }
            }
        }
    }
    public string PrimaryColorName
    {
        get { return GetPrimaryColorName(); }
        set
        {
            if (!supressPrimaryColorName)
            {
                try
                {
                    supressPrimaryColorName = true;
                    SetPrimaryColorName(value);
                }
                finally
                {
                    supressPrimaryColorName = false;
                }
            }
        }
    }


    #endregion Public properties --------------------------------------------

    #region IViewModel --------------------------------------------

    /// <summary>
    /// The base unload runs first, then the cached synchronization state is cleared so it is not
    /// reused for a later selection.
    /// </summary>
    public override void Unload()
    {
        base.Unload();
        NeedsSynchronization = null;
    }

    /// <summary>
    /// Clearing after the base reload means the next NeedsSynchronization read recomputes it
    /// against the reloaded data.
    /// </summary>
    protected override void OnReload()
    {
        base.OnReload();
        NeedsSynchronization = null;
    }

    /// <summary>
    /// The command always passes this instance; after synchronizing, a Color change is raised so
    /// bindings read Color again.
    /// </summary>
    private void SynchronizeWires(ICompoundWireSynchronizer synchronizer)
    {
        synchronizer.SynchronizeWires();
        OnPropertyChanged(nameof(Color));
    }

    /// <summary>
    /// Associated behaviors for HarnessWireBreak object.
    /// </summary>
    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        // This is how you specify Behaviors (which may interact with the view in  real-time).
        return base.GetAssociatedBehaviorTypes().Concat(new [] { typeof(HarnessWireBreakBehavior) });
    }

    #region Data
    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(SchHarnessWireBreakDataObject);

    [ViewGeneratorIgnore]
    public new IEnumerable<SchHarnessWireBreakDataObject> DataObjects
    {
        // Yields null when nothing is set; the cast is deferred until enumeration.
        get { return DataObjectsInternal?.Cast<SchHarnessWireBreakDataObject>(); }
        set
        {
            // The same instance assigned again is ignored, so no notification is raised.
            if (ReferenceEquals(DataObjectsInternal, value))
                return;

            DataObjectsInternal = value;

            OnPropertyChanged(nameof(DataObjects));
        }
    }
    #endregion Data

    /// <summary>
    /// Name of the Selected Object
    /// </summary>
    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName => Resources.HarnessWireBreakText;
    #endregion IViewModel --------------------------------------------

    #region Model property access --------------------------------------------

    IHarnessCompoundWire GetCompoundWire()
    {
        if (DataObjectsInternal == null)
            return null;

        // The base accessor's value is cast to IHarnessCompoundWire; with no data objects, null is
        // returned without reading.
        return (IHarnessCompoundWire)GetDataObjectPropertyValue(nameof(CompoundWire));
    }

    string GetName()
    {
        if (DataObjectsInternal == null)
            return null;

        return (string)GetDataObjectPropertyValue(nameof(Name));
    }

    void SetName(string newValue)
    {
        SetDataObjectPropertyValue(nameof(Name), newValue);
        OnPropertyChanged(nameof(Name));
    }

    string GetPrimaryColorName()
    {
        if (DataObjectsInternal == null)
            return null;

        return (string)GetDataObjectPropertyValue(nameof(PrimaryColorName));
    }
    void SetPrimaryColorName(string newValue)
    {
        SetDataObjectPropertyValue(nameof(PrimaryColorName), newValue);
        OnPropertyChanged(nameof(PrimaryColorName));
    }

    #endregion Model property access --------------------------------------------

    #region Circular execution support --------------------------------------------

    /// <summary>
    /// Re-entrancy flags for Name and PrimaryColorName; each is true only during its own Set call.
    /// </summary>
    bool supressName = false;
    bool supressPrimaryColorName = false;

    #endregion Circular execution support --------------------------------------------
    
    #region Fields

    /// <summary>
    /// Backing field for SynchronizeWiresCommand; it stays null until first read.
    /// </summary>
    private ICommand synchronizeWiresCommand;
    /// <summary>
    /// Cached synchronization state; null means "not computed yet" and forces the next read to ask
    /// the compound wire.
    /// </summary>
    private bool? needsSynchronization;

    #endregion
}
