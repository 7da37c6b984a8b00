/*
 * Attached properties that report a DataGrid's current cell to an IIntegrationSource. Setting
 * NotifyCurrentCellChanged subscribes the grid to CurrentCellChanged. On each change the handler
 * reads IntegrationSource from the same grid. It passes the source the row binding, column binding
 * and value of the MappedValue shown in the new current cell, or three nulls when there is none.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Melnotro.VariantManager.UI.Controls.Grids;
using Melnotro.VariantManager.UI.ViewModels.Variants;
using Melnotro.VariantManager.UI.Views.Controls;
using DataGrid = System.Windows.Controls.DataGrid;

namespace Melnotro.VariantManager.UI.Behaviors
{
    public class DataGridSelectedCellBehavior
    {
        /// <summary>
        /// The changed callback, not the stored value, hooks the grid's CurrentCellChanged event,
        /// and it does so only when the target is a DataGrid.
        /// </summary>
        public static readonly DependencyProperty NotifyCurrentCellChangedProperty =
            DependencyProperty.RegisterAttached("NotifyCurrentCellChanged", typeof(bool), typeof(DataGridSelectedCellBehavior),
                new UIPropertyMetadata(false, OnSelectedCellsChanged));

        public static readonly DependencyProperty IntegrationSourceProperty =
            DependencyProperty.RegisterAttached("IntegrationSource", typeof(IIntegrationSource), typeof(DataGridSelectedCellBehavior), new PropertyMetadata(null));

        public static bool GetNotifyCurrentCellChanged(DependencyObject dependencyObject)
        {
            return (bool) dependencyObject.GetValue(NotifyCurrentCellChangedProperty);
        }

        public static void SetNotifyCurrentCellChanged(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(NotifyCurrentCellChangedProperty, value);
        }

        public static IIntegrationSource GetIntegrationSource(DependencyObject dependencyObject)
        {
            return (IIntegrationSource) dependencyObject.GetValue(IntegrationSourceProperty);
        }

        public static void SetIntegrationSource(DependencyObject dependencyObject, IIntegrationSource value)
        {
            dependencyObject.SetValue(IntegrationSourceProperty, value);
        }

        private static void OnSelectedCellsChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is DataGrid dataGrid)
            {
                dataGrid.CurrentCellChanged += OnCurrentCellChanged;
            }
        }

        private static void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // The source is looked up on every change, so it can be bound or replaced after
                // the handler is attached. When no source is set, nothing is reported.
                var integrationSource = GetIntegrationSource(dataGrid);
                if (integrationSource == null)
                {
                    return;
                }

                // Column is null when no cell is current, so the null-conditional sends that case
                // to the null notification. Any cell whose content is not a ContentControl holding
                // a MappedValue goes there too.
                if (dataGrid.CurrentCell.Column?.GetCellContent(dataGrid.CurrentCell.Item) is ContentControl contentControl
                    && contentControl.Content is MappedValue cell)
                {
                    integrationSource.Notify(cell.RowBinding, cell.ColumnBinding, cell.Value);
                }
                else
                {
                    integrationSource.Notify(null, null, null);
                }
            }
        }
    }
}
