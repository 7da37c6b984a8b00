/*
 * Presents a selection of harness twist data objects as bindable properties: Designator, Rotation,
 * and the designator visibility and lock flags. It builds on a rectangle-with-parameters base that
 * receives every injected service. Values are read and written by property name through the base
 * data-object accessors, and each write is followed by PropertyChanged; with no data objects the
 * getters fall back to false or the enum default. Rotation and the two designator flags drop
 * re-entrant assignments through per-property flags, while Designator skips values equal to the
 * current one.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using global::InteractiveProperties.Providers.Harness.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using global::InteractiveProperties.Providers.Harness.Views.Behaviors;
using global::InteractiveProperties.Providers.Harness.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Designer.InteractiveProperties.Common;
using Rt_Schematic;

/// <summary>
/// The ViewModel class for the HarnessTwist object.
/// </summary>
[WarmUp] // This attribute indicates your ViewModel should be instantiated at plugin activation.
public class SchHarnessTwistViewModel : SchRectangleObjectWithParametersViewModel
{
    #region Constructor --------------------------------------------
    /// <summary>
    /// All five services go straight to the base constructor; this class keeps none of them.
    /// </summary>
    public SchHarnessTwistViewModel(INavigationSchService navigationSchService
        , ISettingsService settingsService
        , IAnalyticsService analyticsService
        , IColorService colorService
        , IVaultHelperService vaultHelperService
        ) : base(navigationSchService, settingsService, analyticsService, colorService, vaultHelperService)
    {
    }

    /// <summary>
    /// Shared EnumsDescriptionUtils dictionary mapping each TSize value to its description string.
    /// </summary>
    public Dictionary<TSize, string> LineWidthDescription => EnumsDescriptionUtils.LineWidthDescription;

    public override string DefaultFocusedPropertyName => nameof(Designator);

    #endregion Constructor --------------------------------------------

    #region Public properties --------------------------------------------

    public string Designator
    {
        get
        {
            return (string)GetDataObjectPropertyValue(nameof(Designator));
        }
        set
        {
            // Object.Equals accepts null on either side, so reassigning the current value, or null
            // over null, causes neither a write nor a notification.
            if (!Object.Equals(Designator, value))
            {
                SetDataObjectPropertyValue(nameof(Designator), value);
                OnPropertyChanged(nameof(Designator));
            }
        }
    }
    #endregion Public properties --------------------------------------------

    #region IViewModel --------------------------------------------

    /// <summary>
    /// Associated behaviors for HarnessTwist object.
    /// </summary>
    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        // This is how you specify Behaviors (which may interact with the view in  real-time).
        return new List<Type> { typeof(HarnessTwistBehavior) };
    }

    /// <summary>
    /// Only Designator gets BackspaceRemovalValueConverter; null is returned for every other
    /// property name.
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

    #region Data
    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(SchHarnessTwistDataObject);

    [ViewGeneratorIgnore]
    public new IEnumerable<SchHarnessTwistDataObject> DataObjects
    {
        // Yields null when nothing is set; Cast is deferred, so an element of the wrong type fails
        // only when the sequence is enumerated.
        get { return DataObjectsInternal?.Cast<SchHarnessTwistDataObject>(); }
        set
        {
            // Reassigning the same collection instance is a no-op and raises no PropertyChanged.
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
    public override string DataObjectTypeDisplayName => Resources.TwistText;
    #endregion IViewModel --------------------------------------------

    #region Model properties --------------------------------------------

    public TRotationBy90 Rotation
    {
        get { return GetRotation(); }
        set
        {
            // While SetRotation runs, the flag is set, so an assignment of Rotation made from a
            // change handler is dropped; finally clears the flag even if the write throws.
            // DesignatorVisible and DesignatorLocked repeat this pattern.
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

    TRotationBy90 GetRotation()
    {
        // With no data objects, the TRotationBy90 default is returned without reading through the
        // base.
        if (DataObjectsInternal == null)
            return default(TRotationBy90);

        return (TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
    }

    void SetRotation(TRotationBy90 newValue)
    {
        SetDataObjectPropertyValue(nameof(Rotation), newValue);
        // PropertyChanged is raised only after the write call returns.
        OnPropertyChanged(nameof(Rotation));
    }


    bool GetDesignatorVisible()
    {
        // Both designator flags read as false when no data objects are set.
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
    /// Re-entrancy flags for the three guarded setters; each is true only during its own Set call.
    /// </summary>
    bool supressRotation = false;
    bool supressDesignatorVisible = false;
    bool supressDesignatorLocked = false;

    #endregion Circular execution support --------------------------------------------
}
