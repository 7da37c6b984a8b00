using Melnotro.Controls.Wpf;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections;

using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using Autofac;


namespace Melnotro.Designer.InteractiveProperties.Providers.CM.Views;

/// <summary>
/// View model class for the technology options view.
/// </summary>
[WarmUp]
public class ConstraintSetViewModel : BaseCMViewModel
{
    /// <summary>
    /// The panel title.
    /// </summary>
    [ViewGeneratorIgnore]
    public override string Title
    {
        // The same title is used by the design view model.
        get { return "Document Options"; }
    }

    /// <summary>
    /// If true, the UI will display an object count next to the data object type group name.
    /// </summary>
    [ViewGeneratorIgnore]
    public override bool NeedsDisplayObjectCount
    {
        get { return false; }
    }

    /// <summary>
    /// The type of data object to which this view model applies.
    /// </summary>
    [ViewGeneratorIgnore]
    public override Type DataObjectType
    {
        // Selects which data objects this view model is bound to; DataObjects casts to this type.
        get { return typeof(ConstraintSetDataObject); }
    }

    [ViewGeneratorIgnore]
    public IEnumerable<ConstraintSetDataObject> DataObjects
    {
        get
        {
            var dataObjects = DataObjectsInternal;
            // This declaration hides the base DataObjects, so base-class members still see the
            // objects as BaseCmDataObject.
            return dataObjects?.Cast<ConstraintSetDataObject>();
        }
        set
        {
            // Assigning the same collection instance raises no change notification.
            if (DataObjectsInternal == value)
                return;

            DataObjectsInternal = value;
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    /// <summary>
    /// Returns a scopes group header display name.
    /// </summary>
    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName
    {
        // Header text for the scopes group, distinct from the shared panel title.
        get { return "Technology options"; }
    }
}
