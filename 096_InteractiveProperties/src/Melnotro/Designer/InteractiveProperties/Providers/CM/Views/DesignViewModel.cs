/*
 * Presents the design constraint options of DesignDataObject: a list of rule column wrappers, the
 * current column, a combined visibility switch and the ShowDefaultRuleValues option. Columns is
 * read from the data objects by property name on every access; group columns get expand and
 * visibility handlers, and hidden columns are left out. An expand or visibility change on any
 * group raises change notifications for Columns and AreAllColumnsVisible, so the view re-reads
 * both. The view also gets ExpandAllGroupsBehavior attached through GetAssociatedBehaviorTypes.
 */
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
using InteractiveProperties.Providers.CM.Views.Behaviors;
using InteractiveProperties.Providers.CM.DataModel.Wrappers;


namespace Melnotro.Designer.InteractiveProperties.Providers.CM.Views;

[WarmUp]
public class DesignViewModel : BaseCMViewModel
{
    private IRuleColumnWrapper currentColumn;
    public IRuleColumnWrapper CurrentColumn
    {
        get
        {
            return currentColumn;
        }
        set
        {
            currentColumn = value;
            OnPropertyChanged(nameof(CurrentColumn));
        }
    }

    public IRuleColumnWrapper[] Columns
    {
        get
        {
            return GetColumns();
        }
    }

    private IRuleColumnWrapper[] GetColumns()
    {
        if (DataObjectsInternal == null)
            return new IRuleColumnWrapper[0];

        // Cast of the value stored under the name Columns. For example, one group plus two
        // columns, one of them hidden, gives a two-entry result in which only the group gets
        // handlers.
        var cols = (IRuleColumnWrapper[])GetDataObjectPropertyValue(nameof(Columns));


        foreach (var col in cols.Where(x => x.IsGroup))
        {
            // Each handler is removed before it is added, so repeated reads of Columns leave one
            // subscription per event on each group.
            col.ExpandedChanged -= NotifyColumnsChanged;
            col.VisibilityChanged -= NotifyColumnsChanged;
            col.ExpandedChanged += NotifyColumnsChanged;
            col.VisibilityChanged += NotifyColumnsChanged;
        }

        return cols.Where(x => !x.Hidden).ToArray();
    }

    public bool AreAllColumnsVisible
    {
        get
        {
            // True as soon as any group column is visible, not only when all are; for example,
            // groups with IsVisible false and true give true. Non-group columns are not
            // considered.
            return Columns.Where(x => x.IsGroup).Any(x => x.IsVisible);
        }
        set
        {
            var dataObject = DataObjects?.FirstOrDefault();
            // BeginGroupUpdate and EndGroupUpdate bracket the loop on the first data object. The
            // loop sets IsVisible on every non-hidden column, groups and others alike, and still
            // runs when no data object exists.
            dataObject?.BeginGroupUpdate();
            foreach (var col in Columns)
            {
                col.IsVisible = value;
            }
            dataObject?.EndGroupUpdate();
        }
    }

    private void NotifyColumnsChanged(object sender, bool e)
    {
        // AreAllColumnsVisible is derived from Columns, so both are re-announced.
        OnPropertyChanged(nameof(Columns));
        OnPropertyChanged(nameof(AreAllColumnsVisible));
    }

    /// <summary>
    /// The panel title.
    /// </summary>
    [ViewGeneratorIgnore]
    public override string Title
    {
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
        get { return typeof(DesignDataObject); }
    }

    [ViewGeneratorIgnore]
    public IEnumerable<DesignDataObject> DataObjects
    {
        get
        {
            var dataObjects = DataObjectsInternal;
            return dataObjects?.Cast<DesignDataObject>();
        }
        set
        {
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
        get { return "Design constraints options"; }
    }

    /// <summary>
    /// Shows the defaul values for the rules.
    /// </summary>
    private bool supressShowDefaultRuleValues;
    public bool ShowDefaultRuleValues
    {
        get
        {
            return GetShowDefaultRuleValues();
        }
        set
        {
            // A nested write of this option during its own write is dropped; finally resets the
            // flag even if the write throws.
            if (!supressShowDefaultRuleValues)
            {
                try
                {
                    supressShowDefaultRuleValues = true;
                    SetShowDefaultRuleValues(value);
                }
                finally
                {
                    supressShowDefaultRuleValues = false;
                }
            }
        }
    }

    private bool GetShowDefaultRuleValues()
    {
        // False when no data objects are assigned; otherwise the stored value is unboxed as bool.
        if (DataObjectsInternal == null)
            return false;
        else
            return (bool)GetDataObjectPropertyValue(nameof(ShowDefaultRuleValues));
    }

    private void SetShowDefaultRuleValues(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(ShowDefaultRuleValues), newValue);
        OnPropertyChanged(nameof(ShowDefaultRuleValues));

    }

    /// <summary>
    /// Provide behaviors to attach to the view.
    /// </summary>
    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        // The view attaches this single behavior type.
        return new[] { typeof(ExpandAllGroupsBehavior) };
    }
}
