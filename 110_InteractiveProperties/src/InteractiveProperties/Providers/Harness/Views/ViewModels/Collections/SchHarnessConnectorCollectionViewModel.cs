/*
 * Drives the connectors list of a harness layout connection point inside a group-edit collection.
 * The items to show come from the view model's "Connectors" property. The merged items are a
 * wrapper collection built once over the data objects. Adding opens a connector selection dialog
 * and hands the chosen ids to a connection point. Deleting defers to the base class. Both run
 * between BeginUpdate and EndUpdate(true), and GetNewItem selects the last connector later through
 * the dispatcher.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using Melnotro.Common.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts.Extensions;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.Views;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using SCHInterfaces;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels.Collections
{
    public class SchHarnessConnectorCollectionViewModel : BaseSchWrapperGroupEditCollectionViewModel<SchHarnessConnectionPointConnectorWrapperCollection, ISchHarnessConnectionPointConnector>
    {
        /// <summary>
        /// Kept with its concrete type so AddItem can reach the connection point data objects.
        /// </summary>
        private readonly SchHarnessLayoutConnectionPointViewModel connectionPointViewModel;
        /// <summary>
        /// Created once in the constructor, so GetMergedItems returns the same instance on every
        /// call.
        /// </summary>
        private readonly SchHarnessConnectionPointConnectorWrapperCollection connectors;

        public SchHarnessConnectorCollectionViewModel(SchHarnessLayoutConnectionPointViewModel viewModel) : base(viewModel)
        {
            connectionPointViewModel = viewModel;
            connectors = new SchHarnessConnectionPointConnectorWrapperCollection(ViewModel.DataObjects);
        }

        protected override SchHarnessConnectionPointConnectorWrapperCollection GetItems()
        {
            return (SchHarnessConnectionPointConnectorWrapperCollection)ViewModel.GetPropertyValue("Connectors");
        }

        protected override SchHarnessConnectionPointConnectorWrapperCollection GetMergedItems()
        {
            return connectors;
        }

        protected override object AddItem()
        {
            // EndUpdate sits in finally, so the update is closed even when the dialog or the add
            // throws.
            ViewModel?.BeginUpdate();

            try
            {
                // Only the first selected data object receives the connectors, even when several
                // connection points are selected.
                var connectionPoint = connectionPointViewModel.DataObjects.ElementAtOrDefault(0);
                var sourceObj = connectionPoint.GetSourceObject() as ISchHarnessLayoutConnectionPoint;

                var dialog = SchHelper.GetSchematicDialogsFactory().CreateSelectHarnessConnectorsDialog();
                if (dialog.Run(sourceObj))
                {
                    // The dialog returns the ids as one comma-separated string; for example
                    // "12,15" becomes two ids.
                    var connectorIds = dialog.GetConnectorIds().Split(',');

                    if (connectorIds.Length > 0)
                    {
                        connectionPoint.AddMultipleConnections(connectorIds);
                    }
                }
            }
            finally
            {
                ViewModel?.EndUpdate(true);
            }

            // Nothing is returned because the connectors are added through the connection point
            // itself rather than as a new item object.
            return null;
        }

        protected override void DeleteItem(object param)
        {
            ViewModel?.BeginUpdate();

            try
            {
                // The base deletion runs inside the same BeginUpdate/EndUpdate bracket as adding.
                base.DeleteItem(param);
            }
            finally
            {
                ViewModel?.EndUpdate(true);
            }
        }

        protected override ISchHarnessConnectionPointConnector GetNewItem(object itemParam)
        {
            // Items is looked up by key Count - 1, which is the last entry when keys are
            // zero-based indices; for example, with 3 items it reads key 2. An empty collection
            // yields null.
            var connector = Items.TryGetValue(Items.Count - 1, out var cnt) ? cnt : null;
            // The assignment is queued on the UI dispatcher so CurrentItem is set after the
            // current add finishes. When there is no Application, the selection is skipped.
            System.Windows.Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                CurrentItem = connector;
            }));
            return connector;
        }
    }
}
