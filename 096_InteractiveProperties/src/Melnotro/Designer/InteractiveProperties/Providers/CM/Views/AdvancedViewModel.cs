/*
 * Exposes the advanced constraint options of the first AdvancedDataObject to the view. Three
 * commands are built on first use and forward custom-scope management, import and export to that
 * object. Expressions reads the expression wrappers through the base class's lookup by property
 * name. Every action goes through FirstObject, so with no data objects loaded the commands do
 * nothing and Expressions is an empty array. DataObjects and DataObjectTypeDisplayName give this
 * view model its own typed object list and group header, next to the ones declared in
 * BaseCMViewModel.
 */
using Melnotro.Controls.Wpf;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections;

using System.ComponentModel.Composition;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Views;
using Autofac;



namespace Melnotro.Designer.InteractiveProperties.Providers.CM.Views;

[WarmUp]
public class AdvancedViewModel : BaseCMViewModel
{
    /// <summary>
    /// Commands for custom scope manager.
    /// </summary>
    
    private ICommand openCustomScopeManagerCommand;
    public ICommand OpenCustomScopeManagerCommand
    {
        get
        {
            // Created on first read and cached in the field, so bindings receive the same command
            // instance on every later read.
            return openCustomScopeManagerCommand ?? (openCustomScopeManagerCommand = new SimpleCommand(OpenCustomScopeManager));
        }
    }

    public AdvancedDataObject FirstObject
    {
        get
        {
            // Null both when no objects are assigned and when the assigned sequence is empty; the
            // Cast in DataObjects throws on enumeration if an element is not an
            // AdvancedDataObject.
            return DataObjects?.FirstOrDefault();
        }
    }

    private void OpenCustomScopeManager()
    {
        FirstObject?.OpenCustomScopesManager();
    }

    private ICommand importCustomRulesCommand;
    public ICommand ImportCustomRulesCommand
    {
        get
        {
            return importCustomRulesCommand ?? (importCustomRulesCommand = new SimpleCommand(
                ImportCustomRules));
        }
    }

    private void ImportCustomRules()
    {
        FirstObject?.ImportCustomScopes();
    } 

    private ICommand exportCustomRulesCommand;
    public ICommand ExportCustomRulesCommand
    {
        get
        {
            return exportCustomRulesCommand ?? (exportCustomRulesCommand = new SimpleCommand(
                ExportCustomRules));
        }
    }

    private void ExportCustomRules()
    {
        FirstObject?.ExportCustomScopes();
    }

    /// <summary>
    /// The list of expressions.
    /// </summary>
    public ICustomExpressionWrapper[] Expressions
    {
        get
        {
            return GetExpressions();
        }
    }

    private ICustomExpressionWrapper[] GetExpressions()
    {
        // With no data objects an empty array is returned without querying; otherwise the value
        // stored under the name Expressions is cast to the wrapper array.
        if (DataObjectsInternal == null)
            return new ICustomExpressionWrapper[0];
        else
            return (ICustomExpressionWrapper[])GetDataObjectPropertyValue(nameof(Expressions));
    }


    /// <summary>
    /// The type of data object to which this view model applies.
    /// </summary>
    [ViewGeneratorIgnore]
    public override Type DataObjectType
    {
        get { return typeof(AdvancedDataObject); }
    }

    [ViewGeneratorIgnore]
    public IEnumerable<AdvancedDataObject> DataObjects
    {
        get
        {
            var dataObjects = DataObjectsInternal;
            return dataObjects?.Cast<AdvancedDataObject>();
        }
        set
        {
            // Assigning the same sequence again returns early, so no redundant change notification
            // is raised.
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
        get { return "Advanced constraints options"; }
    }
}
