/*
 * Chooses a read-only or editable name-cell template for rows of a custom scope grid and looks up
 * both templates from the grid view's resources.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models.Advanced;
using Melnotro.ConstraintsManager.UI.ViewModels.Advanced;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors.Advanced
{
    public class CustomScopeEditNameTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            GridCellData cell = item as GridCellData;
            AdvancedScopeExpressionModel model = cell?.RowData?.Row as AdvancedScopeExpressionModel;
            EditCustomScopeViewModel viewModel = cell?.View?.DataContext as EditCustomScopeViewModel;

            // No template is returned unless the row is an AdvancedScopeExpressionModel and the
            // grid view's DataContext is an EditCustomScopeViewModel.
            if (model is null || viewModel is null)
            {
                return null;
            }

            // Default rows and selection mode both get ReadOnlyNameTemplate; nothing is cached, so
            // each call reads both flags again.
            if (model.IsDefault || viewModel.IsSelectionMode)
            {
                return cell.View.TryFindResource("ReadOnlyNameTemplate") as DataTemplate;
            }

            return cell.View.TryFindResource("EditableNameTemplate") as DataTemplate;
        }
    }
}
