/*
 * Chooses a grid cell template from the column id and the row model. The same item is read both as
 * column data, for the ColumnViewModel behind the column, and as cell data, for the row. The
 * checks run in a fixed order and the first match wins. Every key ends in CellTemplate and comes
 * from the shared application-resource cache.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models.Advanced;
using Melnotro.ConstraintsManager.UI.Models.Design;
using Melnotro.ConstraintsManager.UI.ViewModels.GridColumns;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class RuleCellTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            GridColumnData gridData = item as GridColumnData;
            ColumnViewModel currentViewModel = gridData?.Column?.DataContext as ColumnViewModel;
            // Without a ColumnViewModel there is no column id to build a key from, so the cell
            // gets no template.
            if (currentViewModel is null || gridData.Column == null)
            {
                return null;
            }

            GridCellData model = item as GridCellData;

            switch (model?.RowData.Row)
            {
                // Empty advanced rows are checked before the column id, so they show the Custom
                // template even in the Name column.
                case EmptyAdvancedConstraintModel _:
                    return TryGetDataTemplate(GetResourceName("Custom"));
            }

            if (currentViewModel.Id == "Name")
            {
                switch (model?.RowData.Row)
                {
                    case DesignConstraintModel designModel:
                        return GetDesignConstraintsNameCellTemplate(designModel, currentViewModel);
                }

                if (model?.RowData.Row is AdvancedConstraintModel)
                {
                    return TryGetDataTemplate(GetResourceName("AdvancedName"));
                }

                return TryGetDataTemplate(GetResourceName(currentViewModel.Id));
            }

            // Outside the Name column, custom rows use the Custom template in every column, and
            // managed advanced rows use ManagedScope in the FromScope and ToScope columns only.
            if (model?.RowData.Row is Models.ConstraintModel constraintModel && constraintModel.IsCustomModel)
            {
                return TryGetDataTemplate(GetResourceName("Custom"));
            }

            if (model?.RowData.Row is AdvancedConstraintModel advancedModel
                && advancedModel.IsManaged
                && (currentViewModel.Id == "FromScope" || currentViewModel.Id == "ToScope"))
            {
                return TryGetDataTemplate(GetResourceName("ManagedScope"));
            }

            return TryGetDataTemplate(GetResourceName(currentViewModel.Id));
        }

        private DataTemplate GetDesignConstraintsNameCellTemplate(DesignConstraintModel designModel, ColumnViewModel column)
        {
            // Non-root rows get ChildNameCellTemplate. A root row gets EditableNameCellTemplate
            // unless its group's class type is Component, in which case it gets NameCellTemplate,
            // because column.Id is Name on this path.
            var templateName = !designModel.IsRoot ?
                GetResourceName("ChildName") : $"{(designModel.ConstraintsType.ConstraintsGroup.ClassType != Abstractions.DataModel.ScopeGroupType.Component ? "Editable" : string.Empty)}{GetResourceName(column.Id)}";
            return TryGetDataTemplate(templateName);
        }

        private string GetResourceName(string name)
        {
            return $"{name}CellTemplate";
        }
    }
}
