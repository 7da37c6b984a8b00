/*
 * Drives the grid editor for the migration checks of the selected library configuration objects.
 * With a single selection it shows the view model's own MigrationChecks collection. In
 * multi-selection mode it builds one group-edit wrapper for each violation kind that every
 * selected object has. Adding checks is not supported. The reset command resets each listed check,
 * then rebuilds the groups in multi-selection mode so the grid reflects the new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.LM.Views;
using InteractiveProperties.LibraryMigrator.DataModel.Wrappers;
using LibraryMigrator.Contracts.Violations;

namespace InteractiveProperties.LibraryMigrator.View.ViewModels;

/// <summary>
///     MigrationCheckCollection GridEditorViewModel
/// </summary>
public class MigrationCheckCollectionViewModel
    : BaseWrapperGroupEditCollectionViewModel<MigrationCheckWrapperCollection, IMigrationCheck>
{
    private readonly IAnalyticsService analyticsService;
    /// <summary>
    /// Cleared and refilled in place rather than replaced, so GetMergedItems always returns this
    /// same instance.
    /// </summary>
    private readonly MigrationCheckWrapperCollection groupedMigrationChecks;
    private readonly LibraryConfigurationViewModel viewModel;

    /// <summary>
    ///     Constructor with arguments
    /// </summary>
    /// <param name="viewModel">The LibraryConfigurationViewModel</param>
    /// <param name="analyticsService">The analytics service for logging</param>
    public MigrationCheckCollectionViewModel(LibraryConfigurationViewModel viewModel, IAnalyticsService analyticsService) : base(viewModel)
    {
        this.viewModel = viewModel;
        this.analyticsService = analyticsService;
        groupedMigrationChecks = new MigrationCheckWrapperCollection(viewModel.DataObjects, viewModel);
        // Created without a can-execute predicate, unlike the base add, edit and delete commands.
        ResetToDefaultCommand = new SimpleCommand(ResetToDefaultHandler);
    }

    /// <summary>
    ///     List of available ViolationLevel
    /// </summary>
    public List<ViolationLevel> AvailableViolationLevelListSource => GetAvailableViolationLevelListSource();

    /// <summary>
    ///     Reset the selected MigrationCheck to default value
    /// </summary>
    public System.Windows.Input.ICommand ResetToDefaultCommand { get; }

    /// <summary>
    ///     GetItems
    /// </summary>
    protected override MigrationCheckWrapperCollection GetItems()
    {
        return viewModel.MigrationChecks;
    }

    /// <summary>
    ///     GetMergedItems
    /// </summary>
    protected override MigrationCheckWrapperCollection GetMergedItems()
    {
        RebuildGroupedMigrationChecks();
        return groupedMigrationChecks;
    }

    /// <summary>
    ///     Adding migration checks is not supported
    /// </summary>
    protected override object AddItem()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    ///     Adding migration checks is not supported
    /// </summary>
    /// <param name="itemParam"></param>
    protected override IMigrationCheck GetNewItem(object itemParam)
    {
        throw new NotSupportedException();
    }

    private void RebuildGroupedMigrationChecks()
    {
        // Change events are held back while the collection is cleared and refilled, so listeners
        // do not see each intermediate add.
        using (groupedMigrationChecks.DeclareSuppressChangeEventsBlock())
        {
            groupedMigrationChecks.Clear();
            // The object with the most checks sets the kind order. For example, with objects
            // holding 3 and 5 checks, the 5-check list drives the loop, and kinds the other object
            // lacks are dropped. First throws if DataObjects is empty.
            var maxMigrationCheckSizeConfig = viewModel.DataObjects.OrderByDescending(d => d.MigrationChecks.Count).Select(d => d.MigrationChecks).First();
            foreach (var migrationCheck in maxMigrationCheckSizeConfig.ToList())
            {
                var migrationChecks = GetCommonMigrationCheckList(migrationCheck.Kind);
                if (migrationChecks != null)
                {
                    // The wrapper receives one check from each selected object, in DataObjects
                    // order.
                    MigrationCheckWrapperGroupEdit migrationCheckMergedWrapper = new(migrationChecks, ViewModel.DataObjects, ViewModel, analyticsService);
                    groupedMigrationChecks.Add(migrationCheckMergedWrapper);
                }
            }
        }
    }

    /// <summary>
    /// Returns null as soon as any selected object lacks the kind. Otherwise it returns the first
    /// check of that kind from each object, and a check that is not a MigrationCheckWrapper becomes
    /// a null entry through the as cast.
    /// </summary>
    private IEnumerable<MigrationCheckWrapper> GetCommonMigrationCheckList(ViolationKind kind)
    {
        var list = new List<MigrationCheckWrapper>();
        foreach (var dataObject in viewModel.DataObjects)
        {
            var migrationChecks = dataObject.MigrationChecks.Where(mc => mc.Kind == kind).ToList();
            if (!migrationChecks.Any())
            {
                // Not all of selected objects have a common migration check
                return null;
            }
            list.Add(migrationChecks.First() as MigrationCheckWrapper);
        }
        return list;
    }

    private List<ViolationLevel> GetAvailableViolationLevelListSource()
    {
        // Lists every ViolationLevel value, highest numeric value first.
        return Enum.GetValues(typeof(ViolationLevel)).Cast<ViolationLevel>().OrderByDescending(i => (int)i).ToList();
    }

    private void ResetToDefaultHandler()
    {
        foreach (var item in Items)
        {
            item.ResetToDefault();
        }

        if (ViewModel.MultiSelectionMode)
        {
            // Rebuilt so each group again wraps the checks that each object now holds.
            RebuildGroupedMigrationChecks();
        }

        // Raises change notifications for Items, HasItems and ShowPanelDetails, and lets the
        // collection notify its own properties.
        NotifyPropertiesChanged();
    }
}
