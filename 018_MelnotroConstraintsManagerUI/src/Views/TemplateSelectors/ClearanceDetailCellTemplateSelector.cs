/*
 * Decides, for each cell of a clearance detail grid, whether to show the value template or the
 * empty one. The row's ClearanceType picks a key, and GetAvailableColumns turns that key into the
 * column field names that get the value template: the key itself plus every availableColumns entry
 * listed before it. This gives a lower triangle, where a pair of types appears in the row of
 * whichever type comes later in the list.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.Implementation.Rules.Manufacturing;
using Melnotro.ConstraintsManager.UI.Models.Rules;
using DevExpress.Xpf.Grid;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class ClearanceDetailCellTemplateSelector : DataTemplateSelector
    {
        private const string TemplateName = "ClearanceDetailTableCellTemplate";
        private const string EmptyTemplateName = "ClearanceDetailTableEmptyCellTemplate";
        /// <summary>
        /// The order matters because a row shows the value template in its own column and in each
        /// column listed above its own entry.
        /// </summary>
        private readonly string[] availableColumns = new[]
        {
            "Arc",
            "Track",
            "SmdPad",
            "THPad",
            "Via",
            "Fill",
            "Poly",
            "Region",
            "Copper",
            "Text",
        };

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            GridCellData cell = item as GridCellData;
            // A non-cell item gives the empty template; a missing container element gives null.
            if (element is null || cell is null) return element?.TryFindResource(EmptyTemplateName) as DataTemplate;

            ClearancePart part = cell.RowData.Row as ClearancePart;
            if (part is null)
            {
                return element?.TryFindResource(EmptyTemplateName) as DataTemplate;
            }

            // Columns are matched by FieldName, so the grid's field names must equal these strings
            // exactly.
            string columnName = cell.Column.FieldName;

            switch (part.ClearanceType)
            {
                case ObjectClearanceType.Arc:
                case ObjectClearanceType.Track:
                case ObjectClearanceType.Via:
                case ObjectClearanceType.Copper:
                case ObjectClearanceType.Region:
                    {
                        // The enum member's name is the key; for Track, GetAvailableColumns
                        // returns Track and Arc, so Track rows fill only those two columns.
                        if (GetAvailableColumns(Enum.GetName(typeof(ObjectClearanceType), part.ClearanceType)).Contains(columnName))
                            return element?.TryFindResource(TemplateName) as DataTemplate;
                        break;
                    }
                case ObjectClearanceType.SmdPad:
                    {
                        if (GetAvailableColumns("SmdPad").Contains(columnName))
                            return element?.TryFindResource(TemplateName) as DataTemplate;
                        break;
                    }
                // This case is mapped by hand because the list spells the entry THPad, while the
                // enum member is ThPad.
                case ObjectClearanceType.ThPad:
                    {
                        if (GetAvailableColumns("THPad").Contains(columnName))
                            return element?.TryFindResource(TemplateName) as DataTemplate;
                        break;
                    }
                case ObjectClearanceType.Fill:
                    {
                        if (GetAvailableColumns("Fill").Contains(columnName))
                            return element?.TryFindResource(TemplateName) as DataTemplate;
                        break;
                    }
                case ObjectClearanceType.Polygon:
                    {
                        // Polygon rows named "Copper" use the Copper column; other polygon rows
                        // use the Poly column.
                        string name = part.Name == "Copper" ? "Copper" : "Poly";
                        if (GetAvailableColumns(name).Contains(columnName))
                            return element?.TryFindResource(TemplateName) as DataTemplate;
                        break;
                    }
                case ObjectClearanceType.Text:
                    {
                        // The empty key matches no entry, so the loop never breaks and the result
                        // is the empty string plus all ten names, which puts the value template in
                        // every listed column of a Text row.
                        if (GetAvailableColumns(string.Empty).Contains(columnName))
                            return element?.TryFindResource(TemplateName) as DataTemplate;
                        break;
                    }
            }

            return element?.TryFindResource(EmptyTemplateName) as DataTemplate;
        }

        /// <summary>
        /// For example, Via yields Via, Arc, Track, SmdPad and THPad, while Arc yields only Arc
        /// because the loop breaks on the first entry. The key is added before the loop, so it
        /// appears in the result even when it is absent from availableColumns.
        /// </summary>
        private string[] GetAvailableColumns(string columnName)
        {
            var result = new System.Collections.Generic.List<string>();
            result.Add(columnName);
            foreach (var item in availableColumns)
            {
                if (item == columnName)
                    break;
                result.Add(item);
            }
            return result.ToArray();
        }
    }
}
