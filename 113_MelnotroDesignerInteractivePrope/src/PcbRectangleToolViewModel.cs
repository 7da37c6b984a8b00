/*
 * A view model that exposes the settings of the PCB rectangle placement tool (lock state,
 * rotation, centre, size, layer, corner mode, line width, corner size and aspect-ratio hold) as
 * bindable properties. Each public property forwards to a private Get/Set pair that reads or
 * writes the named value through the base class's GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue over DataObjectsInternal. Every setter is wrapped in its own
 * suppression flag, so a nested set of the same property during a write is dropped. Layer values
 * are wrapped and unwrapped around the raw layer object, and the layer choice list is taken from
 * the first data object. Changing CornerMode also refreshes the CornerModeSizeName label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using IView=Melnotro.Designer.InteractiveProperties.Contracts.IView;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views {/// <summary>
/// Provides customised view model for the Rectangle Tool.
/// </summary>
[WarmUpAttribute]
public class PcbRectangleToolViewModel : PcbPrimitiveViewModel
{
    /// <summary>
    /// Only hands the navigation service to the base view model; no other state is set up here.
    /// </summary>
    public PcbRectangleToolViewModel(INavigationPcbService navigationPcbService)
               : base(navigationPcbService)
    {
    }

    /// <summary>
    /// Provides customized highlight view properties to be shown in highlight view.
    /// </summary>
    /// <param name="prop">Property for which the values are to be provided</param>
    /// <returns>List of possible values for the provided property</returns>
    public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
    {
        // Layer choices come from the first data object's Layers. If DataObjects is null or empty,
        // the null-conditional chain returns null instead of falling through to the base list.
        if (prop.Name == nameof(Layer))
        {
            return DataObjects?.FirstOrDefault()?.Layers;
        }

        // Every property other than Layer uses the base class's possible values.
        return base.GetPropertyPossibleValues(prop);
    }

    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        // A new single-item list is built on each call, so callers can change it without affecting
        // later calls.
        return new List<Type> { typeof(PcbRectangleToolBehavior) };
    }

    /// <summary>
    /// Gets Corner Mode Size Name after changing corner mode
    /// </summary>
    public string CornerModeSizeName
    {
        // Any corner mode other than Chamfer gives "Fillet Size". That includes the default mode
        // returned when there are no data objects. The CornerMode setter raises the change for
        // this label.
        get => CornerMode == RT_PCB.TPlaceRectangleCornerMode.PlaceRectangleCornerMode_Chamfer
            ? "Chamfer Size"
            : "Fillet Size";
    }

    #region Properties

    #region Specific To Data being used
    /// <summary>
    /// Gets data object type for which model is provided. Used for customizing behaviour of models
    /// for different data object types in the same domain.
    /// </summary>
    [ViewGeneratorIgnore]
    public override Type DataObjectType
    {
        // Shared by every rectangle-tool view model; this is not read from the data objects.
        get { return typeof(PcbRectangleToolDataObject); }
    }

    /// <summary>
    /// Gets or sets the rectangle tool data objects shown by the view model.
    /// </summary>
    [ViewGeneratorIgnore]
    public IEnumerable<PcbRectangleToolDataObject> DataObjects
    {
        // Cast is lazy. An element that is not a PcbRectangleToolDataObject throws
        // InvalidCastException only when the sequence is enumerated, not on this get.
        get { return DataObjectsInternal?.Cast<PcbRectangleToolDataObject>(); }
        set
        {
            // Assigning the same sequence again returns early, so no change notification is
            // raised.
            if (DataObjectsInternal == value)
                return;

            DataObjectsInternal = value;
            // This setter itself announces only DataObjects, not the individual tool properties
            // that read from it.
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    /// <summary>
    /// Gets display name of data object type for which model is provided.
    /// </summary>
    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName
    {
        // The fixed name shown for this data object type.
        get { return "Rectangle"; }
    }
    #endregion // Specific To Data being used

    #region Property Accessors

    /// <summary>
    /// Gets or Sets ViewModel property - Locked
    /// </summary>
    [HiddenWhenPlacing]
    public bool Locked
    {
        // Reads the current value through GetLocked on every get; nothing is cached in the view
        // model.
        get { return GetLocked(); }
        set
        {
            // If the write below causes another set of Locked, for example through a binding
            // reacting to the change event, that nested call returns here and the write cannot
            // recurse.
            if (supressLocked)
                return;

            try
            {
                supressLocked = true;
                SetLocked(value);
            }
            finally
            {
                // The flag is cleared in finally so that an exception in SetLocked does not leave
                // Locked ignoring every later set.
                supressLocked = false;
            }
        }
    }

    /// <summary>
    /// Gets or Sets ViewModel property - Rotation
    /// </summary>
    [ConverterType(nameof(SmartNumericDoubleConverter))]
    public SmartNumericValue<double> Rotation
    {
        // Rotation is carried as SmartNumericValue<double>, while the length properties below use
        // int.
        get { return GetRotation(); }
        set
        {
            if (supressRotation)
                return;

            try
            {
                supressRotation = true;
                // Same guard pattern as Locked: the flag blocks re-entrant sets only while this
                // write is running.
                SetRotation(value);
            }
            finally
            {
                supressRotation = false;
            }
        }
    }

    /// <summary>
    /// Gets or Sets ViewModel property - XCenter
    /// </summary>
    [ConverterType(nameof(LengthConverter))]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> XCenter
    {
        // Returns null when there are no data objects. See GetXCenter.
        get { return GetXCenter(); }
        set
        {
            if (supressXCenter)
                return;

            try
            {
                supressXCenter = true;
                // The write and its change notification both happen inside the guarded block.
                SetXCenter(value);
            }
            finally
            {
                supressXCenter = false;
            }
        }
    }

    /// <summary>
    /// Gets or Sets ViewModel property - YCenter
    /// </summary>
    [ConverterType(nameof(LengthConverter))]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> YCenter
    {
        // Returns null when there are no data objects, like XCenter.
        get { return GetYCenter(); }
        set
        {
            if (supressYCenter)
                return;

            try
            {
                supressYCenter = true;
                SetYCenter(value);
            }
            finally
            {
                supressYCenter = false;
            }
        }
    }

    /// <summary>
    /// Gets or Sets ViewModel property - Width
    /// </summary>
    [ConverterType(nameof(LengthConverter))]
    public SmartNumericValue<int> Width
    {
        // Width and Height are separate values. Nothing in this view model applies HoldAspectRatio
        // to them.
        get { return GetWidth(); }
        set
        {
            if (supressWidth)
                return;

            try
            {
                supressWidth = true;
                // Guarded by supressWidth only, so setting Height from inside this write is not
                // blocked.
                SetWidth(value);
            }
            finally
            {
                supressWidth = false;
            }
        }
    }

    /// <summary>
    /// Gets or Sets ViewModel property - Height
    /// </summary>
    [ConverterType(nameof(LengthConverter))]
    public SmartNumericValue<int> Height
    {
        // Read through GetHeight, which returns null with no data objects.
        get { return GetHeight(); }
        set
        {
            if (supressHeight)
                return;

            try
            {
                supressHeight = true;
                // Same per-property guard as the other setters.
                SetHeight(value);
            }
            finally
            {
                supressHeight = false;
            }
        }
    }

    /// <summary>
    /// Gets or Sets ViewModel property - Layer
    /// </summary>
    public IBaseWrapper Layer
    {
        // This path has no DataObjectsInternal null check. GetLayer handles a null lookup result
        // instead.
        get { return GetLayer(); }
        set
        {
            if (supressLayer)
                return;

            try
            {
                supressLayer = true;
                // SetLayer unwraps the wrapper before storing it.
                SetLayer(value);
            }
            finally
            {
                supressLayer = false;
            }
        }
    }

    /// <summary>
    /// Re-announces the label that depends on CornerMode. It is called only from the CornerMode
    /// setter.
    /// </summary>
    private void OnCornerModeChanged()
    {
        OnPropertyChanged(nameof(CornerModeSizeName));
    }

    /// <summary>
    /// Gets or Sets ViewModel property - CornerMode
    /// </summary>
    public RT_PCB.TPlaceRectangleCornerMode CornerMode
    {
        // Gives the enum's default value when there are no data objects.
        get { return GetCornerMode(); }
        set
        {
            if (supressCornerMode)
                return;

            try
            {
                supressCornerMode = true;
                SetCornerMode(value);
            }
            finally
            {
                supressCornerMode = false;
            }

            // This runs after the flag is cleared. It is skipped when the set was suppressed, and
            // also when SetCornerMode throws, because the exception leaves before this line.
            OnCornerModeChanged();
        }
    }

    /// <summary>
    /// Gets or Sets ViewModel property - LineWidth
    /// </summary>
    [ConverterType(nameof(LengthConverter))]
    public SmartNumericValue<int> LineWidth
    {
        // Read through GetLineWidth, which returns null with no data objects.
        get { return GetLineWidth(); }
        set
        {
            if (supressLineWidth)
                return;

            try
            {
                supressLineWidth = true;
                // Same guard pattern as the other length setters.
                SetLineWidth(value);
            }
            finally
            {
                supressLineWidth = false;
            }
        }
    }

    /// <summary>
    /// Gets or Sets ViewModel property - ChamferFilletSize
    /// </summary>
    [ConverterType(nameof(LengthConverter))]
    public SmartNumericValue<int> ChamferFilletSize
    {
        // Used as the chamfer size or the fillet size, depending on CornerMode, as
        // CornerModeSizeName shows.
        get { return GetChamferFilletSize(); }
        set
        {
            if (supressChamferFilletSize)
                return;

            try
            {
                supressChamferFilletSize = true;
                SetChamferFilletSize(value);
            }
            finally
            {
                supressChamferFilletSize = false;
            }
        }
    }

    /// <summary>
    /// Gets or Sets VMProperty - HoldAspectRatio
    /// </summary>
    [PropertyGroup(1)]
    public bool HoldAspectRatio
    {
        // Placed in property group 1 by the attribute above.
        get { return GetHoldAspectRatio(); }
        set
        {
            if (supressHoldAspectRatio)
                return;

            try
            {
                supressHoldAspectRatio = true;
                SetHoldAspectRatio(value);
            }
            finally
            {
                supressHoldAspectRatio = false;
            }
        }
    }

    #endregion // Property Accessors
    #endregion // Properties

    #region Accessors

    /// <summary>
    /// Gets Locked
    /// </summary>
    private bool GetLocked()
    {
        if (DataObjectsInternal == null)
        {
            // With no data objects, Locked reads as false.
            return default(bool);
        }
        // The looked-up value must be a boxed bool. Unboxing null or any other type throws.
        return (bool)GetDataObjectPropertyValue(nameof(Locked));
    }

    /// <summary>
    /// Sets Locked
    /// </summary>
    private void SetLocked(bool newValue)
    {
        // The value is written first and the change is raised after, so listeners read the updated
        // value.
        this.SetDataObjectPropertyValue(nameof(Locked), newValue);
        OnPropertyChanged(nameof(Locked));
    }

    /// <summary>
    /// Gets Rotation
    /// </summary>
    private SmartNumericValue<double> GetRotation()
    {
        // Null here lets the view show an empty rotation field.
        if (this.DataObjectsInternal == null)
        {
            return null;
        }
        // The value must be a boxed double. A boxed int would throw on the (double) unbox, because
        // unboxing does not widen. For example, a boxed 90.0 becomes 90.0 and is then converted to
        // SmartNumericValue<double>.
        return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(Rotation));
    }

    /// <summary>
    /// Sets Rotation
    /// </summary>
    private void SetRotation(SmartNumericValue<double> newValue)
    {
        // The SmartNumericValue itself is passed on. Unwrapping it, if needed, is left to
        // SetDataObjectPropertyValue.
        this.SetDataObjectPropertyValue(nameof(Rotation), newValue);
        OnPropertyChanged(nameof(Rotation));
    }

    /// <summary>
    /// Gets XCenter
    /// </summary>
    private SmartNumericValue<int> GetXCenter()
    {
        if (this.DataObjectsInternal == null)
        {
            return null;
        }
        // Requires a boxed int. The same unboxing rule applies to YCenter, Width, Height,
        // LineWidth and ChamferFilletSize below.
        return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(XCenter));
    }

    /// <summary>
    /// Sets XCenter
    /// </summary>
    private void SetXCenter(SmartNumericValue<int> newValue)
    {
        // Writes the value first, then raises XCenter.
        this.SetDataObjectPropertyValue(nameof(XCenter), newValue);
        OnPropertyChanged(nameof(XCenter));
    }

    /// <summary>
    /// Gets YCenter
    /// </summary>
    private SmartNumericValue<int> GetYCenter()
    {
        if (this.DataObjectsInternal == null)
        {
            return null;
        }
        // Returns null when there are no data objects. Otherwise the boxed int is converted to
        // SmartNumericValue<int>.
        return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(YCenter));
    }

    /// <summary>
    /// Sets YCenter
    /// </summary>
    private void SetYCenter(SmartNumericValue<int> newValue)
    {
        // Writes the value first, then raises YCenter.
        this.SetDataObjectPropertyValue(nameof(YCenter), newValue);
        OnPropertyChanged(nameof(YCenter));
    }

    /// <summary>
    /// Gets Width
    /// </summary>
    private SmartNumericValue<int> GetWidth()
    {
        if (this.DataObjectsInternal == null)
        {
            return null;
        }
        // Requires a boxed int value for Width.
        return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Width));
    }

    /// <summary>
    /// Sets Width
    /// </summary>
    private void SetWidth(SmartNumericValue<int> newValue)
    {
        // Writes the value first, then raises Width.
        this.SetDataObjectPropertyValue(nameof(Width), newValue);
        OnPropertyChanged(nameof(Width));
    }

    /// <summary>
    /// Gets Height
    /// </summary>
    private SmartNumericValue<int> GetHeight()
    {
        if (this.DataObjectsInternal == null)
        {
            return null;
        }
        // Requires a boxed int value for Height.
        return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Height));
    }

    /// <summary>
    /// Sets Height
    /// </summary>
    private void SetHeight(SmartNumericValue<int> newValue)
    {
        // Writes the value first, then raises Height.
        this.SetDataObjectPropertyValue(nameof(Height), newValue);
        OnPropertyChanged(nameof(Height));
    }

    /// <summary>
    /// Gets Layer
    /// </summary>
    private IBaseWrapper GetLayer()
    {
        // The raw layer object is read without a DataObjectsInternal check.
        object externalObject = GetDataObjectPropertyValue(nameof(Layer));

        // A null layer maps to the base class's empty-selection placeholder. The as cast turns a
        // placeholder that is not an IBaseWrapper into null.
        if (externalObject == null)
            return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;

        // Non-null layers are wrapped as PcbLayer so the view can list and compare them with the
        // values from GetPropertyPossibleValues.
        IBaseWrapper wrapperObject = WrapExternalObject(externalObject, BaseWrapperType.PcbLayer);

        return wrapperObject;
    }

    /// <summary>
    /// Sets Layer
    /// </summary>
    private void SetLayer(IBaseWrapper newValue)
    {
        // Stores the raw wrapped object, not the wrapper. A null wrapper stores null.
        SetDataObjectPropertyValue(nameof(Layer), newValue?.WrappedObject);

        OnPropertyChanged(nameof(Layer));
    }

    /// <summary>
    /// Gets CornerMode
    /// </summary>
    private RT_PCB.TPlaceRectangleCornerMode GetCornerMode()
    {
        if (this.DataObjectsInternal == null)
        {
            return default(RT_PCB.TPlaceRectangleCornerMode);
        }
        // Unboxes straight to the enum type, so the stored value must be a boxed
        // TPlaceRectangleCornerMode.
        return (RT_PCB.TPlaceRectangleCornerMode)GetDataObjectPropertyValue(nameof(CornerMode));
    }

    /// <summary>
    /// Sets CornerMode
    /// </summary>
    private void SetCornerMode(RT_PCB.TPlaceRectangleCornerMode newValue)
    {
        // Writes the mode. The CornerMode setter then refreshes CornerModeSizeName.
        this.SetDataObjectPropertyValue(nameof(CornerMode), newValue);
        OnPropertyChanged(nameof(CornerMode));
    }

    /// <summary>
    /// Gets LineWidth
    /// </summary>
    private SmartNumericValue<int> GetLineWidth()
    {
        if (this.DataObjectsInternal == null)
        {
            return null;
        }
        // Requires a boxed int value for LineWidth.
        return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(LineWidth));
    }

    /// <summary>
    /// Sets LineWidth
    /// </summary>
    private void SetLineWidth(SmartNumericValue<int> newValue)
    {
        // Writes the value first, then raises LineWidth.
        this.SetDataObjectPropertyValue(nameof(LineWidth), newValue);
        OnPropertyChanged(nameof(LineWidth));
    }

    /// <summary>
    /// Gets ChamferFilletSize
    /// </summary>
    private SmartNumericValue<int> GetChamferFilletSize()
    {
        if (this.DataObjectsInternal == null)
        {
            return null;
        }
        // Requires a boxed int value for ChamferFilletSize.
        return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(ChamferFilletSize));
    }

    /// <summary>
    /// Sets ChamferFilletSize
    /// </summary>
    private void SetChamferFilletSize(SmartNumericValue<int> newValue)
    {
        // Writes the value first, then raises ChamferFilletSize.
        this.SetDataObjectPropertyValue(nameof(ChamferFilletSize), newValue);
        OnPropertyChanged(nameof(ChamferFilletSize));
    }

    /// <summary>
    /// Gets HoldAspectRatio
    /// </summary>
    private bool GetHoldAspectRatio()
    {
        if (this.DataObjectsInternal == null)
        {
            // Returns false when there are no data objects, the same as default(bool) in
            // GetLocked.
            return false;
        }
        // Requires a boxed bool; unboxing null or another type throws.
        return (bool)GetDataObjectPropertyValue(nameof(HoldAspectRatio));
    }

    /// <summary>
    /// Sets HoldAspectRatio
    /// </summary>
    private void SetHoldAspectRatio(bool newValue)
    {
        // Writes the flag first, then raises HoldAspectRatio.
        this.SetDataObjectPropertyValue(nameof(HoldAspectRatio), newValue);
        OnPropertyChanged(nameof(HoldAspectRatio));
    }
    #endregion // Accessors

    #region Suppression Flags
    /// <summary>
    /// Each flag is true only while its own property's setter is writing. The flags are
    /// independent, so one property's write does not block sets of another.
    /// </summary>
    private bool supressLocked;
    private bool supressRotation;
    private bool supressXCenter;
    private bool supressYCenter;
    private bool supressWidth;
    private bool supressHeight;
    private bool supressLayer;
    private bool supressCornerMode;
    private bool supressLineWidth;
    private bool supressChamferFilletSize;
    private bool supressHoldAspectRatio;
    #endregion // Suppression Flags

    }
}
