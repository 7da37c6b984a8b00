/*
 * Exposes a layer stack's settings and totals to the interactive properties panel as bindable
 * properties, each backed by a property of the same name on the attached data objects. Every
 * public property calls a private GetX method. That method returns a fixed default when
 * DataObjectsInternal is null and otherwise reads the value by name through
 * GetDataObjectPropertyValue. Settable properties go through a SetX method that writes by name and
 * then raises PropertyChanged, guarded by a per-property supress flag. Validation errors come from
 * the data objects' ValidationResult and are served to both IDataErrorInfo and
 * INotifyDataErrorInfo through one GetErrorsImpl path.
 */
using Melnotro.Data.Dimensional;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views
{
  /// <summary>
  /// Data object storage and the name-based get and set helpers come from BaseLsmViewModel. The
  /// strings passed to them here are property names on the data object, so renaming a property on
  /// either side needs the matching string changed too.
  /// </summary>
  public class BaseLayerStackViewModel : BaseLsmViewModel, IDataErrorInfo, INotifyDataErrorInfo
  {
    #region Target Implementation

    /// <summary>
    /// Builds a new list on each call, naming LsmCommonBehavior as the only behavior type tied to
    /// this view model.
    /// </summary>
    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
      return new List<Type>
      {
        typeof( LsmCommonBehavior )
      };
    }

    /// <summary>
    /// Gets the ValidationResult for the view model's underlying object.
    /// </summary>
    public IValidationResult ValidationResult
    {
      get
      {
        return GetValidationResult();
      }
    }

    /// <summary>
    /// Returns null without reading when no data objects are attached, which makes HasErrors false
    /// and every error query empty.
    /// </summary>
    private IValidationResult GetValidationResult()
    {
      if (DataObjectsInternal == null)
      {
        return null;
      }
      // Reads the data objects' ValidationResult property by name. A null value passes through the
      // cast to the interface as null.
      return (IValidationResult)GetDataObjectPropertyValue("ValidationResult");
    }

    /// <summary>
    /// Gets a value indicating whether the model has validation errors.
    /// </summary>
    public virtual bool HasErrors
    {
      get
      {
        // The null-conditional and ?? turn a missing ValidationResult into false instead of
        // throwing.
        return ValidationResult?.HasErrors ?? false;
      }
    }

    /// <summary>
    /// Occurs when validation errors change.
    /// </summary>
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    /// Raises the <see cref="ErrorsChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="DataErrorsChangedEventArgs"/> instance containing the event data.</param>
    protected void OnErrorsChanged(DataErrorsChangedEventArgs e)
    {
      // Protected so subclasses can raise ErrorsChanged; the ?. skips the call when no handler is
      // attached.
      ErrorsChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Goes through the virtual GetError, so an override there also changes what this indexer
    /// returns.
    /// </summary>
    string IDataErrorInfo.this[string columnName]
    {
      get { return GetError(columnName); }
    }

    string IDataErrorInfo.Error
    {
      get
      {
        // Passes null as the property name, so only errors not bound to any property are joined.
        // Example: an error "A" on PropertyName "StackName" and an error "B" with an empty
        // PropertyName give just "B". Two unbound errors "B" and "C" give "B", a newline, then
        // "C".
        return string.Join(Environment.NewLine, GetErrorsImpl(null).Cast<object>().Where(x => x != null).Select(x => x.ToString()));
      }
    }

    /// <summary>
    /// Gets the validation errors of the specified property.
    /// </summary>
    /// <param name="propertyName">The property in question.</param>
    /// <returns>The sequence of validation errors of the property.</returns>
    /// <remarks>
    /// If the property is <c>null</c> or <see cref="F:System.String.Empty"/>, only the errors
    /// that are not bound to a property are delivered.
    /// </remarks>
    public IEnumerable GetErrors(string propertyName)
    {
      // INotifyDataErrorInfo member. It yields the boxed Content of each error, not the error
      // objects themselves.
      return GetErrorsImpl(propertyName);
    }

    /// <summary>
    /// Joins one property's errors with Environment.NewLine, dropping null contents and calling
    /// ToString on the rest. No errors gives an empty string, not null.
    /// </summary>
    protected virtual string GetError(string propertyName)
    {
      return string.Join(Environment.NewLine, GetErrorsImpl(propertyName).Cast<object>().Where(x => x != null).Select(x => x.ToString()));
    }

    /// <summary>
    /// Overridable entry point shared by GetErrors, GetError and the Error property. It reads
    /// ValidationResult once per call and hands it to the two-argument overload.
    /// </summary>
    protected virtual IEnumerable GetErrorsImpl(string propertyName)
    {
      return GetErrorsImpl(ValidationResult, propertyName).OfType<object>();
    }

    /// <summary>
    /// Works on any validation result passed in, so a subclass can filter a result other than
    /// ValidationResult. A null result gives an empty sequence. A non-empty name asks the result
    /// for that property's errors. A null or empty name keeps only errors whose own PropertyName is
    /// null or empty. In every case only each error's Content is returned, boxed as object.
    /// </summary>
    protected IEnumerable GetErrorsImpl(IValidationResult validationResult, string propertyName)
    {
      if (validationResult == null)
      {
        return Enumerable.Empty<object>();
      }

      if (!string.IsNullOrEmpty(propertyName))
      {
        return validationResult.GetErrorsForProperty(propertyName).Select(x => (object)x.Content);
      }

      return validationResult.Errors.Where(x => string.IsNullOrEmpty(x.PropertyName)).Select(x => (object)x.Content);
    }

    /// <summary>
    /// Default returned by GetAmbientTemperature when no data objects are attached.
    /// </summary>
    private static TemperatureValue GetAmbientTemperatureDefaultValue()
    {
      return Melnotro.Data.Dimensional.TemperatureValue.Zero;
    }

    /// <summary>
    /// Default returned by GetTemperatureRise when no data objects are attached.
    /// </summary>
    private static TemperatureValue GetTemperatureRiseDefaultValue()
    {
      return Melnotro.Data.Dimensional.TemperatureValue.Zero;
    }

    #endregion

    #region Properties Implementation
    /// <summary>
    /// Gets the data object type.
    /// </summary>
    /// <value>
    /// The data object type.
    /// </value>
    [ViewGeneratorIgnore]
    public override Type DataObjectType
    {
      get
      {
        // The DataObjects getter below casts each stored object to this same type.
        return typeof(BaseLayerStackDataObject);
      }
    }

    /// <summary>
    /// Gets or sets the data objects.
    /// </summary>
    /// <value>
    /// The data objects.
    /// </value>
    [ViewGeneratorIgnore]
    public IEnumerable<BaseLayerStackDataObject> DataObjects
    {
      get
      {
        // Casts lazily, so an element that is not a BaseLayerStackDataObject throws
        // InvalidCastException only when the sequence is enumerated. Returns null, not an empty
        // sequence, when nothing is attached.
        return DataObjectsInternal?.Cast<BaseLayerStackDataObject>();
      }
      set
      {
        // Reference comparison: assigning the same collection instance again raises no
        // PropertyChanged, while a different instance with equal contents does.
        if (DataObjectsInternal == value)
        {
          return;
        }
        DataObjectsInternal = value;
        OnPropertyChanged("DataObjects");
      }
    }

    /// <summary>
    /// Gets the data object type display name.
    /// </summary>
    /// <value>
    /// The data object type display name.
    /// </value>
    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName
    {
      get
      {
        // Fixed label, the same whichever data objects are attached.
        return "Layer Stack Manager";
      }
    }

    /// <summary>Gets the total conductive layers count</summary>
    public int? TotalConductiveLayersCount
    {
      get
      {
        // Returns null rather than zero when no data objects are attached. The other count and the
        // three thickness totals below behave the same way.
        return GetTotalConductiveLayersCount();
      }
    }

    /// <summary>Gets the total nonsurface dielecric layers count</summary>
    public int? TotalNonSurfaceDielecticLayersCount
    {
      get
      {
        return GetTotalNonSurfaceDielecticLayersCount();
      }
    }

    /// <summary>Gets the total stack thickness </summary>
    public LengthValue? TotalThickness
    {
      get
      {
        return GetTotalThickness();
      }
    }

    /// <summary>Gets the total thickness of all conductive layers</summary>
    public LengthValue? TotalConductiveThickness
    {
      get
      {
        return GetTotalConductiveThickness();
      }
    }

    /// <summary>Gets the total thickness of all dielectric layers</summary>
    public LengthValue? TotalDielectricThickness
    {
      get
      {
        return GetTotalDielectricThickness();
      }
    }

    /// <summary>Gets or Sets the layer stack name</summary>
    public string StackName
    {
      get
      {
        // Null when no data objects are attached.
        return GetStackName();
      }
      set
      {
        // Re-entrancy guard: while SetStackName runs, a second assignment to StackName is ignored
        // rather than written again, for example one made by a handler of the PropertyChanged it
        // raises. Every settable property below uses the same pattern with its own flag.
        if (!supressStackName)
        {
          try
          {
            supressStackName = true;
            SetStackName(value);
          }
          finally
          {
            // Runs in finally so the flag is cleared even if the write or a PropertyChanged
            // handler throws; a flag left true would make every later StackName assignment a
            // no-op.
            supressStackName = false;
          }
        }
      }
    }

    /// <summary>Gets or Sets a value that indicates whether the defined layers are symmetry.</summary>
    public bool StackSymmetry
    {
      get
      {
        return GetStackSymmetry();
      }
      set
      {
        if (!supressStackSymmetry)
        {
          try
          {
            supressStackSymmetry = true;
            SetStackSymmetry(value);
          }
          finally
          {
            supressStackSymmetry = false;
          }
        }
      }
    }

    /// <summary>
    /// Gets or Sets a value indicating whether library compliance is enabled.
    /// </summary>
    public bool LibraryCompliance
    {
      get
      {
        return GetLibraryCompliance();
      }
      set
      {
        if (!supressLibraryCompliance)
        {
          try
          {
            supressLibraryCompliance = true;
            SetLibraryCompliance(value);
          }
          finally
          {
            supressLibraryCompliance = false;
          }
        }
      }
    }

    /// <summary>Gets or Sets the type of the roughness model.</summary>
    public RoughnessModelType RoughnessModelType
    {
      get
      {
        return GetRoughnessModelType();
      }
      set
      {
        if (!supressRoughnessModelType)
        {
          try
          {
            supressRoughnessModelType = true;
            SetRoughnessModelType(value);
          }
          finally
          {
            supressRoughnessModelType = false;
          }
        }
      }
    }

    /// <summary>
    /// Gets or Sets the surface roughness factor SR.
    /// </summary>
    public LengthValue RoughnessFactorModelSR
    {
      get
      {
        return GetRoughnessFactorModelSR();
      }
      set
      {
        if (!supressRoughnessFactorModelSR)
        {
          try
          {
            supressRoughnessFactorModelSR = true;
            SetRoughnessFactorModelSR(value);
          }
          finally
          {
            supressRoughnessFactorModelSR = false;
          }
        }
      }
    }

    /// <summary>Gets or Sets the roughness factor RF.</summary>
    public int RoughnessFactorModelRF
    {
      get
      {
        return GetRoughnessFactorModelRF();
      }
      set
      {
        if (!supressRoughnessFactorModelRF)
        {
          try
          {
            supressRoughnessFactorModelRF = true;
            SetRoughnessFactorModelRF(value);
          }
          finally
          {
            supressRoughnessFactorModelRF = false;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value that indicates whether roughness factor is available. No setter is provided.
    /// </summary>
    public bool IsRoughnessFactorAvailable
    {
      get
      {
        // Read-only like IsRigidFlex, IsSingleLayerMode, IsPrinted and IsLayerStackSelected, so it
        // has no setter and no supress flag.
        return GetIsRoughnessFactorAvailable();
      }
    }

    /// <summary>Gets or Sets the copper resistance</summary>
    public ElectricResistanceValue CopperResistance
    {
      get
      {
        return GetCopperResistance();
      }
      set
      {
        if (!supressCopperResistance)
        {
          try
          {
            supressCopperResistance = true;
            SetCopperResistance(value);
          }
          finally
          {
            supressCopperResistance = false;
          }
        }
      }
    }

    /// <summary>Gets and Sets the PCB vias plating thickness.</summary>
    public LengthValue ViaPlatingThickness
    {
      get
      {
        return GetViaPlatingThickness();
      }
      set
      {
        if (!supressViaPlatingThickness)
        {
          try
          {
            supressViaPlatingThickness = true;
            SetViaPlatingThickness(value);
          }
          finally
          {
            supressViaPlatingThickness = false;
          }
        }
      }
    }

    /// <summary>Gets and Sets the ambient temperature.</summary>
    public TemperatureValue AmbientTemperature
    {
      get
      {
        return GetAmbientTemperature();
      }
      set
      {
        if (!supressAmbientTemperature)
        {
          try
          {
            supressAmbientTemperature = true;
            SetAmbientTemperature(value);
          }
          finally
          {
            supressAmbientTemperature = false;
          }
        }
      }
    }

    /// <summary>Gets and Sets the temperature rise.</summary>
    public TemperatureValue TemperatureRise
    {
      get
      {
        return GetTemperatureRise();
      }
      set
      {
        if (!supressTemperatureRise)
        {
          try
          {
            supressTemperatureRise = true;
            SetTemperatureRise(value);
          }
          finally
          {
            supressTemperatureRise = false;
          }
        }
      }
    }

    /// <summary>Gets or Sets a value that indicates whether stack is Flex.</summary>
    public bool IsFlex
    {
      get
      {
        return GetIsFlex();
      }
      set
      {
        if (!supressIsFlex)
        {
          try
          {
            supressIsFlex = true;
            SetIsFlex(value);
          }
          finally
          {
            supressIsFlex = false;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value that indicates whether the stack is Rigid-Flex. No setter is provided.
    /// </summary>
    public bool IsRigidFlex
    {
      get
      {
        return GetIsRigidFlex();
      }
    }

    /// <summary>Gets a value that indicates whether the mode is Single layer mode. No setter is provided.</summary>
    public bool IsSingleLayerMode
    {
      get
      {
        return GetIsSingleLayerMode();
      }
    }

    /// <summary>
    /// Gets a value that indicates whether the stack is Printed.
    /// </summary>
    public bool IsPrinted
    {
      get
      {
        return GetIsPrinted();
      }
    }

    /// <summary>
    /// Gets a value indicating whether LayerStack is selected in LSM.
    /// </summary>
    public bool IsLayerStackSelected
    {
      get
      {
        return GetIsLayerStackSelected();
      }
    }

    /// <summary>Gets or Sets a value indicating whether the master stack is shown.</summary>
    public bool ShowMasterStack
    {
      get
      {
        return GetShowMasterStack();
      }
      set
      {
        if (!supressShowMasterStack)
        {
          try
          {
            supressShowMasterStack = true;
            SetShowMasterStack(value);
          }
          finally
          {
            supressShowMasterStack = false;
          }
        }
      }
    }
    #endregion

    #region Properties Implementation

    /// <summary>
    /// Each getter below checks DataObjectsInternal first. With no data objects it returns a fixed
    /// default (null, false, 0, the enum default, a new value or TemperatureValue.Zero) without
    /// calling GetDataObjectPropertyValue.
    /// </summary>
    private int? GetTotalConductiveLayersCount()
    {
      if (DataObjectsInternal == null)
      {
        return null;
      }
      // The value comes back as object and is unboxed to int?, so it must be a boxed int or null;
      // any other boxed type throws InvalidCastException.
      return (int?)GetDataObjectPropertyValue("TotalConductiveLayersCount");
    }

    private int? GetTotalNonSurfaceDielecticLayersCount()
    {
      if (DataObjectsInternal == null)
      {
        return null;
      }
      return (int?)GetDataObjectPropertyValue("TotalNonSurfaceDielecticLayersCount");
    }

    private LengthValue? GetTotalThickness()
    {
      if (DataObjectsInternal == null)
      {
        return null;
      }
      return (LengthValue?)GetDataObjectPropertyValue("TotalThickness");
    }

    private LengthValue? GetTotalConductiveThickness()
    {
      if (DataObjectsInternal == null)
      {
        return null;
      }
      return (LengthValue?)GetDataObjectPropertyValue("TotalConductiveThickness");
    }

    private LengthValue? GetTotalDielectricThickness()
    {
      if (DataObjectsInternal == null)
      {
        return null;
      }
      return (LengthValue?)GetDataObjectPropertyValue("TotalDielectricThickness");
    }

    private string GetStackName()
    {
      if (DataObjectsInternal == null)
      {
        return null;
      }
      return (string)GetDataObjectPropertyValue("StackName");
    }

    /// <summary>
    /// Writes first and notifies second, so a PropertyChanged listener that reads StackName gets
    /// the new value back from the data objects. Every other SetX below keeps this order.
    /// </summary>
    private void SetStackName(string newValue)
    {
      SetDataObjectPropertyValue("StackName", newValue);
      OnPropertyChanged("StackName");
    }

    private bool GetStackSymmetry()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      // A plain bool unbox, so the stored value has to be a boxed bool.
      return (bool)GetDataObjectPropertyValue("StackSymmetry");
    }

    private void SetStackSymmetry(bool newValue)
    {
      SetDataObjectPropertyValue("StackSymmetry", newValue);
      OnPropertyChanged("StackSymmetry");
    }

    private bool GetLibraryCompliance()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      return (bool)GetDataObjectPropertyValue("LibraryCompliance");
    }

    private void SetLibraryCompliance(bool newValue)
    {
      SetDataObjectPropertyValue("LibraryCompliance", newValue);
      OnPropertyChanged("LibraryCompliance");
    }

    private RoughnessModelType GetRoughnessModelType()
    {
      if (DataObjectsInternal == null)
      {
        // default(RoughnessModelType) is the enum's zero value.
        return default(RoughnessModelType);
      }
      return (RoughnessModelType)GetDataObjectPropertyValue("RoughnessModelType");
    }

    private void SetRoughnessModelType(RoughnessModelType newValue)
    {
      SetDataObjectPropertyValue("RoughnessModelType", newValue);
      OnPropertyChanged("RoughnessModelType");
    }

    private LengthValue GetRoughnessFactorModelSR()
    {
      if (DataObjectsInternal == null)
      {
        // LengthValue is a struct, since it is also used as LengthValue?, so this is its default
        // value.
        return new LengthValue();
      }
      return (LengthValue)GetDataObjectPropertyValue("RoughnessFactorModelSR");
    }

    private void SetRoughnessFactorModelSR(LengthValue newValue)
    {
      SetDataObjectPropertyValue("RoughnessFactorModelSR", newValue);
      OnPropertyChanged("RoughnessFactorModelSR");
    }

    private int GetRoughnessFactorModelRF()
    {
      if (DataObjectsInternal == null)
      {
        return 0;
      }
      // A plain int unbox: a boxed long or another numeric type throws InvalidCastException
      // instead of converting.
      return (int)GetDataObjectPropertyValue("RoughnessFactorModelRF");
    }

    private void SetRoughnessFactorModelRF(int newValue)
    {
      SetDataObjectPropertyValue("RoughnessFactorModelRF", newValue);
      OnPropertyChanged("RoughnessFactorModelRF");
    }

    private bool GetIsRoughnessFactorAvailable()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      return (bool)GetDataObjectPropertyValue("IsRoughnessFactorAvailable");
    }

    private ElectricResistanceValue GetCopperResistance()
    {
      if (DataObjectsInternal == null)
      {
        return new ElectricResistanceValue();
      }
      return (ElectricResistanceValue)GetDataObjectPropertyValue("CopperResistance");
    }

    private void SetCopperResistance(ElectricResistanceValue newValue)
    {
      SetDataObjectPropertyValue("CopperResistance", newValue);
      OnPropertyChanged("CopperResistance");
    }

    private LengthValue GetViaPlatingThickness()
    {
      if (DataObjectsInternal == null)
      {
        return new LengthValue();
      }
      return (LengthValue)GetDataObjectPropertyValue("ViaPlatingThickness");
    }

    private void SetViaPlatingThickness(LengthValue newValue)
    {
      SetDataObjectPropertyValue("ViaPlatingThickness", newValue);
      OnPropertyChanged("ViaPlatingThickness");
    }

    private TemperatureValue GetAmbientTemperature()
    {
      if (DataObjectsInternal == null)
      {
        // GetAmbientTemperatureDefaultValue gives TemperatureValue.Zero.
        return GetAmbientTemperatureDefaultValue();
      }
      return (TemperatureValue)GetDataObjectPropertyValue("AmbientTemperature");
    }

    private void SetAmbientTemperature(TemperatureValue newValue)
    {
      SetDataObjectPropertyValue("AmbientTemperature", newValue);
      OnPropertyChanged("AmbientTemperature");
    }

    private TemperatureValue GetTemperatureRise()
    {
      if (DataObjectsInternal == null)
      {
        return GetTemperatureRiseDefaultValue();
      }
      return (TemperatureValue)GetDataObjectPropertyValue("TemperatureRise");
    }

    private void SetTemperatureRise(TemperatureValue newValue)
    {
      SetDataObjectPropertyValue("TemperatureRise", newValue);
      OnPropertyChanged("TemperatureRise");
    }

    private bool GetIsFlex()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      return (bool)GetDataObjectPropertyValue("IsFlex");
    }

    private void SetIsFlex(bool newValue)
    {
      SetDataObjectPropertyValue("IsFlex", newValue);
      OnPropertyChanged("IsFlex");
    }

    private bool GetIsRigidFlex()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      return (bool)GetDataObjectPropertyValue("IsRigidFlex");
    }

    private bool GetIsSingleLayerMode()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      return (bool)GetDataObjectPropertyValue("IsSingleLayerMode");
    }

    private bool GetIsPrinted()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      return (bool)GetDataObjectPropertyValue("IsPrinted");
    }

    private bool GetIsLayerStackSelected()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      return (bool)GetDataObjectPropertyValue("IsLayerStackSelected");
    }

    private bool GetShowMasterStack()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      return (bool)GetDataObjectPropertyValue("ShowMasterStack");
    }

    private void SetShowMasterStack(bool newValue)
    {
      SetDataObjectPropertyValue("ShowMasterStack", newValue);
      OnPropertyChanged("ShowMasterStack");
    }

    #endregion

    #region Fields

    /// <summary>
    /// True only while the StackName setter is inside SetStackName; while it is true, further
    /// StackName assignments do nothing.
    /// </summary>
    private bool supressStackName;

    /// <summary>
    /// Same role for StackSymmetry. Each remaining flag belongs to the property with the matching
    /// name, and no flag is shared between properties.
    /// </summary>
    private bool supressStackSymmetry;

    private bool supressLibraryCompliance;

    private bool supressRoughnessModelType;

    private bool supressRoughnessFactorModelSR;

    private bool supressRoughnessFactorModelRF;

    private bool supressCopperResistance;

    private bool supressViaPlatingThickness;

    private bool supressAmbientTemperature;

    private bool supressTemperatureRise;

    private bool supressIsFlex;

    private bool supressShowMasterStack;
    #endregion
  }
}
