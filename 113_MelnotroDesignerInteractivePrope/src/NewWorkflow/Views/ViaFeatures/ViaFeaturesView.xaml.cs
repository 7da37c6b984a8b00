/*
 * Code-behind for a via feature grid that records which cell of a feature row the user is working
 * in. Clicking a cell or changing focus on it sets FeatureCellSelection on that row's
 * ViaStructureFeatureViewModel to Type, Side or Material. Each handler reaches the row through the
 * sending Border's DataContext and does nothing when the sender is not a Border or the context is
 * another type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaTypesAndFeatures;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.ViaFeatures;

public partial class ViaFeaturesView : Decorator
{
    public ViaFeaturesView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Mouse handlers: a press on the type, side or material cell marks that column as selected on
    /// the row's view model.
    /// </summary>
    private void OnSelectTypeCell(object sender, MouseButtonEventArgs e)
    {
        // The same guard opens all six handlers, so events from other elements or rows without
        // this view model are ignored.
        if (sender is not Border border || border.DataContext is not ViaStructureFeatureViewModel viewModel)
        {
            return;
        }

        viewModel.FeatureCellSelection = FeatureCellSelection.FeatureType;
    }

    private void OnSelectSideCell(object sender, MouseButtonEventArgs e)
    {
        if (sender is not Border border || border.DataContext is not ViaStructureFeatureViewModel viewModel)
        {
            return;
        }

        viewModel.FeatureCellSelection = FeatureCellSelection.FeatureSide;
    }

    private void OnSelectMaterialCell(object sender, MouseButtonEventArgs e)
    {
        if (sender is not Border border || border.DataContext is not ViaStructureFeatureViewModel viewModel)
        {
            return;
        }

        viewModel.FeatureCellSelection = FeatureCellSelection.FeatureMaterial;
    }

    /// <summary>
    /// Focus handlers: they do not read e.NewValue, so the selection is set whether the cell gains
    /// or loses focus.
    /// </summary>
    private void TypeFocusChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not Border border || border.DataContext is not ViaStructureFeatureViewModel viewModel)
        {
            return;
        }

        viewModel.FeatureCellSelection = FeatureCellSelection.FeatureType;
    }

    private void SideFocusChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not Border border || border.DataContext is not ViaStructureFeatureViewModel viewModel)
        {
            return;
        }

        viewModel.FeatureCellSelection = FeatureCellSelection.FeatureSide;
    }

    private void MaterialFocusChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not Border border || border.DataContext is not ViaStructureFeatureViewModel viewModel)
        {
            return;
        }

        viewModel.FeatureCellSelection = FeatureCellSelection.FeatureMaterial;
    }
}
