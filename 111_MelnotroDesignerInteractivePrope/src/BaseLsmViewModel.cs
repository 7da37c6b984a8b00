using Melnotro.Data.Dimensional;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views
{
  /// <summary>
  /// Base for layer-stack view models. Values are read from the data objects by property name, and
  /// every getter returns null, false or a default when no data objects are set.
  /// </summary>
  public abstract class BaseLsmViewModel : StrictlyTypedViewModel
  {
    #region Implementation

    #region Properties Implementation

    /// <summary>
    /// Gets or sets the data objects.
    /// </summary>
    /// <value>
    /// The data objects.
    /// </value>
    [ViewGeneratorIgnore]
    public IEnumerable<BaseLSMDataObject> DataObjects
    {
      get
      {
        // Cast is lazy: an element that is not a BaseLSMDataObject throws only when the sequence
        // is enumerated.
        return DataObjectsInternal?.Cast<BaseLSMDataObject>();
      }
      set
      {
        // Reference comparison only; assigning the same sequence raises no change notification.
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
        return "Layer Stack Manager";
      }
    }

    /// <summary>Gets the Dim Preferences settings.</summary>
    public DimPreferences DimPreferences
    {
      get
      {
        return GetDimPreferences();
      }
    }

    /// <summary>Gets the general Dim Preferences settings.</summary>
    public DimPreferences DimPreferencesGeneral
    {
      get
      {
        return GetDimPreferencesGeneral();
      }
    }

    /// <summary>
    /// Gets a value that indicates whether the stack is Rigid-Flex. No setter is provided.
    /// </summary>
    public bool IsRigidFlex2
    {
      get
      {
        return GetIsRigidFlex2();
      }
    }

    #endregion

    #region Properties Implementation

    private DimPreferences GetDimPreferences()
    {
      if (DataObjectsInternal == null)
      {
        // Null when there are no data objects, so bindings to DimPreferences must accept null.
        return null;
      }
      return (DimPreferences)GetDataObjectPropertyValue("DimPreferences");
    }

    private DimPreferences GetDimPreferencesGeneral()
    {
      if (DataObjectsInternal == null)
      {
        return null;
      }
      return (DimPreferences)GetDataObjectPropertyValue("DimPreferencesGeneral");
    }

    private bool GetIsRigidFlex2()
    {
      if (DataObjectsInternal == null)
      {
        return false;
      }
      // The data object must return a boxed bool for "IsRigidFlex2"; null would throw when
      // unboxed.
      return (bool)GetDataObjectPropertyValue("IsRigidFlex2");
    }

    #endregion

    #endregion
  }
}
