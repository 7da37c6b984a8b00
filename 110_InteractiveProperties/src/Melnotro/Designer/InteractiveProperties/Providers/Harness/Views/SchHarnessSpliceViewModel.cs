/*
 * Exposes a selection of harness splice data objects as bindable properties, reading and writing
 * each value by property name through the base class's GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue and then raising PropertyChanged. When no data objects are set, the
 * typed getters return null, 0, false or the enum default instead of reading. Most setters run
 * inside a per-property flag that drops a re-entrant assignment of the same property; Designator
 * instead skips values equal to the current one. Associated parts are handled by a child
 * AssociatedPartsViewModel that is given this instance as its source and is reloaded ahead of the
 * base reload. Navigation uses a lazily created command that hands the selected data objects and a
 * property name to the navigation service.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views;

using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using global::InteractiveProperties.Providers.Harness.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Edp.UI.Contracts.Services;
using global::InteractiveProperties.Providers.Harness.Views.Behaviors;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using global::InteractiveProperties.Providers.Harness.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Controls.Wpf;

/// <summary>
/// The ViewModel class for the HarnessSplice object.
/// </summary>
[WarmUp] // This attribute indicates your ViewModel should be instantiated at plugin activation.
public class SchHarnessSpliceViewModel : SchGraphicalObjectViewModel, IAssociatedPartSource
{

    #region Constructor --------------------------------------------

    /// <summary>
    /// Used only by NavigateToProperty; the library and footprint services are passed straight to
    /// AssociatedParts and are not kept here.
    /// </summary>
    private readonly INavigationSchService navigationSchService;

    public SchHarnessSpliceViewModel(INavigationSchService navigationSchService
        , ILibraryHelperService libraryHelperService
        , IPcbFootprintService pcbFootprintService
        )
    {
        this.navigationSchService = navigationSchService;
        // The child view model receives this instance as its IAssociatedPartSource, so it reaches
        // the splice data objects through the explicit DataObjects implementation further down.
        this.AssociatedParts = new AssociatedPartsViewModel(this, libraryHelperService, pcbFootprintService);
    }

    /// <summary>
    /// Builds a new single-element list on each call; unlike SchHarnessWireBreakViewModel, no base
    /// behavior types are added.
    /// </summary>
    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        // This is how you specify Behaviors (which may interact with the view in  real-time).
        return new List<Type> { typeof(HarnessSpliceBehavior) };
    }

    /// <summary>
    /// Designator is the only property given a postprocess converter; every other property name
    /// yields null.
    /// </summary>
    public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
    {
        if (propertyName == nameof(Designator))
        {
            return BackspaceRemovalValueConverter.Default;
        }
        else
            return null;
    }

    #region ViewModelHierarchy
    /// <summary>
    /// The child AssociatedParts is reloaded before the base reload runs, so each reload of this
    /// view model also refreshes the associated parts.
    /// </summary>
    protected override void OnReload()
    {
        this.AssociatedParts.Reload();

        base.OnReload();
    }
    #endregion ViewModelHierarchy

    public override string DefaultFocusedPropertyName => nameof(Designator);

    #endregion Constructor --------------------------------------------

    #region Public properties --------------------------------------------

    /// <summary>
    /// Returns the shared EnumsDescriptionUtils dictionary that maps each THarnessSpliceStyle value
    /// to its description string.
    /// </summary>
    public Dictionary<Rt_Schematic.THarnessSpliceStyle, string> HarnessSpliceStyleDescription => EnumsDescriptionUtils.HarnessSpliceStyleDescription;

    public string Designator
    {
        get
        {
            // Unlike the typed getters below, there is no check for missing data objects here; the
            // base accessor's result is cast straight to string.
            return (string)GetDataObjectPropertyValue(nameof(Designator));
        }
        set
        {
            // Object.Equals accepts null on either side, so assigning the current text again, or
            // null over null, skips both the write and the PropertyChanged event.
            if (!Object.Equals(Designator, value))
            {
                SetDataObjectPropertyValue(nameof(Designator), value);
                OnPropertyChanged(nameof(Designator));
            }
        }
    }

    [HiddenForMultiselection]
    public AssociatedPartsViewModel AssociatedParts { get; }
    /// <summary>
    /// Returns the same lazily cast sequence as the typed DataObjects, or null when nothing is set;
    /// this relies on SchHarnessSpliceDataObject converting to IAssociatedPartsOwnerDataObject
    /// through IEnumerable covariance.
    /// </summary>
    IEnumerable<global::InteractiveProperties.Providers.Harness.DataModel.Contracts.IAssociatedPartsOwnerDataObject> IAssociatedPartSource.DataObjects => this.DataObjects;

    /// <summary>
    /// True only when all five state flags are false; for example, with IsPlacing true it is false
    /// whatever the other four are.
    /// </summary>
    public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;



    /// <summary>
    /// Created on first read and cached in navigateToObjectCommand, so every later read returns
    /// that same command instance.
    /// </summary>
    public ICommand NavigateToObjectCommand => this.navigateToObjectCommand ?? (this.navigateToObjectCommand = new RelayCommand<string>(this.NavigateToProperty));

    /// <summary>
    /// The command parameter arrives as the property name, and the whole current selection of data
    /// objects is passed along with it.
    /// </summary>
    private void NavigateToProperty(string propertyName)
    {
        this.navigationSchService.NavigateToObjectsWithParameter(this.DataObjects, propertyName);
    }
    #endregion Public properties --------------------------------------------

    #region IViewModel --------------------------------------------
    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(SchHarnessSpliceDataObject);

    [ViewGeneratorIgnore]
    public new IEnumerable<SchHarnessSpliceDataObject> DataObjects
    {
        // Yields null when nothing is set; Cast is deferred, so an element of another type throws
        // only when the sequence is enumerated.
        get { return DataObjectsInternal?.Cast<SchHarnessSpliceDataObject>(); }
        set
        {
            // Assigning the same collection instance again raises no PropertyChanged; a different
            // instance with equal contents still notifies.
            if (ReferenceEquals(DataObjectsInternal, value))
                return;

            DataObjectsInternal = value;

            OnPropertyChanged(nameof(DataObjects));
        }
    }

    /// <summary>
    /// Name of the Selected Object
    /// </summary>
    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName => Resources.HarnessSpliceText;
    #endregion IViewModel --------------------------------------------

    #region Model properties --------------------------------------------

    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> X
    {
        get { return GetX(); }
        // Trace: the first assignment sets supressX and calls SetX, which writes and raises
        // PropertyChanged; if a handler assigns X again during that call, the flag is still set
        // and the nested value is dropped. The finally block clears the flag even when SetX
        // throws, so later assignments are not blocked. Every other setter with a supress flag
        // repeats this pattern.
        set
        {
            if (!supressX)
            {
                try
                {
                    supressX = true;
                    SetX(value);
                }
                finally
                {
                    supressX = false;
                }
            }
        }
    }

    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> Y
    {
        get { return GetY(); }
        set
        {
            if (!supressY)
            {
                try
                {
                    supressY = true;
                    SetY(value);
                }
                finally
                {
                    supressY = false;
                }
            }
        }
    }



    public TRotationBy90 Rotation
    {
        get { return GetRotation(); }
        set
        {
            if (!supressRotation)
            {
                try
                {
                    supressRotation = true;
                    SetRotation(value);
                }
                finally
                {
                    supressRotation = false;
                }
            }
        }
    }


    public UInt32 Color
    {
        get { return GetColor(); }
        set
        {
            if (!supressColor)
            {
                try
                {
                    supressColor = true;
                    SetColor(value);
                }
                finally
                {
                    supressColor = false;
                }
            }
        }
    }



    public THarnessSpliceStyle Style
    {
        get { return GetStyle(); }
        set
        {
            if (!supressStyle)
            {
                try
                {
                    supressStyle = true;
                    SetStyle(value);
                }
                finally
                {
                    supressStyle = false;
                }
            }
        }
    }

    [EditorAvailableAttribute((TObjectAttribute)20)]

    public string Text
    {
        get { return GetText(); }
        set
        {
            if (!supressText)
            {
                try
                {
                    supressText = true;
                    SetText(value);
                }
                finally
                {
                    supressText = false;
                }
            }
        }
    }

    /// <summary>
    /// Read-only, with no SetFont, so the font object is only read here and never assigned through
    /// this view model.
    /// </summary>
    public SchFontWrapper Font => GetFont();


    public UInt32 BorderColor
    {
        get { return GetBorderColor(); }
        set
        {
            if (!supressBorderColor)
            {
                try
                {
                    supressBorderColor = true;
                    SetBorderColor(value);
                }
                finally
                {
                    supressBorderColor = false;
                }
            }
        }
    }


    public UInt32 AreaColor
    {
        get { return GetAreaColor(); }
        set
        {
            if (!supressAreaColor)
            {
                try
                {
                    supressAreaColor = true;
                    SetAreaColor(value);
                }
                finally
                {
                    supressAreaColor = false;
                }
            }
        }
    }


    public bool DesignatorVisible
    {
        get { return GetDesignatorVisible(); }
        set
        {
            if (!supressDesignatorVisible)
            {
                try
                {
                    supressDesignatorVisible = true;
                    SetDesignatorVisible(value);
                }
                finally
                {
                    supressDesignatorVisible = false;
                }
            }
        }
    }


    public bool DesignatorLocked
    {
        get { return GetDesignatorLocked(); }
        set
        {
            if (!supressDesignatorLocked)
            {
                try
                {
                    supressDesignatorLocked = true;
                    SetDesignatorLocked(value);
                }
                finally
                {
                    supressDesignatorLocked = false;
                }
            }
        }
    }
    #endregion Model properties --------------------------------------------

    #region Model property access --------------------------------------------

    SmartNumericValue<int> GetX()
    {
        if (DataObjectsInternal == null)
            return null;

        // The stored value is unboxed as int and then converted to SmartNumericValue<int>; for
        // example, a boxed 100 becomes a SmartNumericValue<int> built from 100. With no data
        // objects, null is returned without reading.
        return (SmartNumericValue<int>)((int)GetDataObjectPropertyValue(nameof(X)));
    }

    void SetX(SmartNumericValue<int> newValue)
    {
        // PropertyChanged is raised only after the write call has returned, so handlers run after
        // the data objects were updated; SetY and the other setters follow the same order.
        SetDataObjectPropertyValue(nameof(X), newValue);
        OnPropertyChanged(nameof(X));
    }

    SmartNumericValue<int> GetY()
    {
        if (DataObjectsInternal == null)
            return null;

        return (SmartNumericValue<int>)((int)GetDataObjectPropertyValue(nameof(Y)));
    }

    void SetY(SmartNumericValue<int> newValue)
    {
        SetDataObjectPropertyValue(nameof(Y), newValue);
        OnPropertyChanged(nameof(Y));
    }


    TRotationBy90 GetRotation()
    {
        // With no data objects, the enum's default value is returned rather than reading through
        // the base accessor.
        if (DataObjectsInternal == null)
            return default(TRotationBy90);

        return (TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
    }

    void SetRotation(TRotationBy90 newValue)
    {
        SetDataObjectPropertyValue(nameof(Rotation), newValue);
        OnPropertyChanged(nameof(Rotation));
    }


    UInt32 GetColor()
    {
        // Color falls back to 0 when no data objects are set; BorderColor and AreaColor use the
        // same fallback.
        if (DataObjectsInternal == null)
            return 0;

        return (UInt32)GetDataObjectPropertyValue(nameof(Color));
    }

    void SetColor(UInt32 newValue)
    {
        SetDataObjectPropertyValue(nameof(Color), newValue);
        OnPropertyChanged(nameof(Color));
    }


    THarnessSpliceStyle GetStyle()
    {
        if (DataObjectsInternal == null)
            return default(THarnessSpliceStyle);

        return (THarnessSpliceStyle)GetDataObjectPropertyValue(nameof(Style));
    }

    void SetStyle(THarnessSpliceStyle newValue)
    {
        SetDataObjectPropertyValue(nameof(Style), newValue);
        OnPropertyChanged(nameof(Style));
    }


    string GetText()
    {
        if (DataObjectsInternal == null)
            return null;

        return (string)GetDataObjectPropertyValue(nameof(Text));
    }

    void SetText(string newValue)
    {
        SetDataObjectPropertyValue(nameof(Text), newValue);
        OnPropertyChanged(nameof(Text));
    }

    SchFontWrapper GetFont()
    {
        if (DataObjectsInternal == null)
            return null;

        return (SchFontWrapper)GetDataObjectPropertyValue(nameof(Font));
    }


    UInt32 GetBorderColor()
    {
        if (DataObjectsInternal == null)
            return 0;

        return (UInt32)GetDataObjectPropertyValue(nameof(BorderColor));
    }

    void SetBorderColor(UInt32 newValue)
    {
        SetDataObjectPropertyValue(nameof(BorderColor), newValue);
        OnPropertyChanged(nameof(BorderColor));
    }


    UInt32 GetAreaColor()
    {
        if (DataObjectsInternal == null)
            return 0;

        return (UInt32)GetDataObjectPropertyValue(nameof(AreaColor));
    }

    void SetAreaColor(UInt32 newValue)
    {
        SetDataObjectPropertyValue(nameof(AreaColor), newValue);
        OnPropertyChanged(nameof(AreaColor));
    }


    bool GetDesignatorVisible()
    {
        // With no data objects, DesignatorVisible and DesignatorLocked both read as false.
        if (DataObjectsInternal == null)
            return false;

        return (bool)GetDataObjectPropertyValue(nameof(DesignatorVisible));
    }

    void SetDesignatorVisible(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(DesignatorVisible), newValue);
        OnPropertyChanged(nameof(DesignatorVisible));
    }


    bool GetDesignatorLocked()
    {
        if (DataObjectsInternal == null)
            return false;

        return (bool)GetDataObjectPropertyValue(nameof(DesignatorLocked));
    }

    void SetDesignatorLocked(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(DesignatorLocked), newValue);
        OnPropertyChanged(nameof(DesignatorLocked));
    }
    #endregion Model property access --------------------------------------------

    #region Circular execution support --------------------------------------------
    /// <summary>
    /// Each flag is true only while its property's setter is inside the matching Set call; all
    /// start false and are reset in finally blocks.
    /// </summary>
    bool supressX = false;
    bool supressY = false;
    bool supressRotation = false;
    bool supressColor = false;
    bool supressStyle = false;
    bool supressText = false;
    bool supressBorderColor = false;
    bool supressAreaColor = false;
    bool supressDesignatorVisible = false;
    bool supressDesignatorLocked = false;

    #endregion Circular execution support --------------------------------------------
    #region Fields --------------------------------------------

    /// <summary>
    /// Backing field for NavigateToObjectCommand; it stays null until that property is first read.
    /// </summary>
    private ICommand navigateToObjectCommand;

    #endregion Field --------------------------------------------
}
