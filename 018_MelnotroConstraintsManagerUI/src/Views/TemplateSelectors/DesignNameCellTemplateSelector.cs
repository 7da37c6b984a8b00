/*
 * Chooses the name-cell template for rows of the design constraint grid by testing the row against
 * several model types in a fixed order and falling through to the editable template.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.Abstractions.DataModel;
using Melnotro.ConstraintsManager.UI.Models.Design;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class DesignNameCellTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            GridCellData cell = item as GridCellData;

            var emptyModel = cell?.RowData.Row as EmptyDesignConstraintModel;
            // Only read-only empty rows get the custom template; an editable empty row falls
            // through the checks below to EditableNameCellTemplate.
            if (emptyModel != null && emptyModel.IsReadOnly)
            {
                return element?.TryFindResource("CustomCellTemplate") as DataTemplate;
            }

            var constraintDefaultRule = cell?.RowData.Row as DefaultDesignConstraintModel;
            if (constraintDefaultRule != null)
            {
                return element?.TryFindResource("DefaultReadOnlyNameCellTemplate") as DataTemplate;
            }

            var designConstraints = cell?.RowData.Row as DesignConstraintModel;
            // Custom and default design models skip this check and become editable, and so do a
            // missing cell and any other row type.
            if (designConstraints != null && !designConstraints.IsCustomModel && !designConstraints.IsDefault)
            {
                return element?.TryFindResource("NotEditableNameCellTemplate") as DataTemplate;
            }

            return element?.TryFindResource("EditableNameCellTemplate") as DataTemplate;
        }
    }
}
