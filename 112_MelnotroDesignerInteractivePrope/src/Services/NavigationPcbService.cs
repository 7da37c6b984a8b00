/*
 * Selects PCB objects on a board so the user is taken to them: a component parameter's owning
 * component, named parameters, nets, or the owners of shared unions. Each public method takes the
 * board from the first object and passes a loop of SelectedObjects_Add calls to InvokeNavigateTo.
 * That method clears the current selection, turns the selection filter off while the objects are
 * added, restores it, and refreshes the views. MEF exports the class as INavigationPcbService with
 * a non-shared creation policy, so each import gets its own instance.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using PCBInterfaces;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services
{
    [Export(typeof(INavigationPcbService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class NavigationPcbService : INavigationPcbService
    {
        /// <summary>
        /// Select the parent primitive of DisplayNameParameter.
        /// </summary>
        /// <param name="navigableObjects">Navigable objects.</param>
        public void NavigateToParameterParent(IEnumerable<IPcbPrimitiveDataObject> navigableObjects)
        {
            if (navigableObjects == null)
            {
                return;
            }

            var objects = navigableObjects.ToList();
            // The first object's board is used for all objects. An empty list, or a first object
            // without a board, selects nothing and leaves the current selection alone.
            var board = objects.FirstOrDefault()?.CurrentBoard;

            if (board == null)
            {
                return;
            }

            InvokeNavigateTo(board, () =>
            {
                foreach (var obj in objects)
                {
                    // Adds the component that owns each object, not the object itself. A component
                    // shared by several objects is added once per object.
                    var comp = obj.WrappedPcbObject.GetState_Component();
                    board.SelectedObjects_Add(comp);
                }
            });
        }

        public void NavigateToComponentParameter(IEnumerable<PcbComponentDataObject> navigableObjects, string propertyName)
        {
            // Forwards to NavigateToPrimitiveParameter, relying on PcbComponentDataObject being
            // usable as IPcbPrimitiveWithParameters.
            NavigateToPrimitiveParameter(navigableObjects, propertyName);
        }

        /// <summary>
        /// Select the parameter of selected object.
        /// </summary>
        /// <param name="navigableObjects">Navigable objects.</param>
        public void NavigateToPrimitiveParameter(
            IEnumerable<IPcbPrimitiveWithParameters> navigableObjects,
            string propertyName)
        {
            if (navigableObjects == null)
            {
                return;
            }

            var objects = navigableObjects.ToList();
            var board = objects.FirstOrDefault()?.CurrentBoard;

            if (board == null)
            {
                return;
            }

            InvokeNavigateTo(board, () =>
            {
                foreach (var obj in objects)
                {
                    // Whatever GetParameterByName returns for propertyName is added as it is.
                    var param = obj.GetParameterByName(propertyName);
                    board.SelectedObjects_Add(param);
                }
            });
        }

        /// <summary>
        /// Select all objects for net items.
        /// </summary>
        /// <param name="dataObjects">The data objects.</param>
        public void NavigateToNet(IEnumerable<INetItemDataObject> dataObjects)
        {
            if (dataObjects == null)
            {
                return;
            }

            var objects = dataObjects.ToList();
            var board = objects.FirstOrDefault()?.CurrentBoard;

            if (board == null)
            {
                return;
            }

            InvokeNavigateTo(board, () =>
            {
                foreach (var item in objects)
                {
                    // Shielding and stitching vias are tested before the general case and add
                    // their own Net with no null check. Other items add their net only when it is
                    // not null.
                    if (item is PcbViaShieldingDataObject viaShielding)
                    {
                        var shieldNet = viaShielding.Net;
                        board.SelectedObjects_Add(shieldNet);
                    }
                    else if (item is PcbViaStitchingDataObject viaStitching)
                    {
                        var shieldNet = viaStitching.Net;
                        board.SelectedObjects_Add(shieldNet);
                    }
                    else if (item.Net != null)
                    {
                        var net = item.Net;
                        board.SelectedObjects_Add(net);
                    }
                }
            });
        }

        /// <summary>
        /// The selection is cleared first, so afterwards it holds only what the action added.
        /// Nested finally blocks restore the filter's earlier enabled state and end the update
        /// batch even if the action throws. The view refresh after them runs only when no exception
        /// escapes.
        /// </summary>
        private void InvokeNavigateTo(IPCB_Board2 board, Action action)
        {
            if (board == null)
            {
                return;
            }

            var filter = board.GetState_SelectionFilter();
            var wasEnabled = filter.GetState_Enabled();
            board.SelectedObjects_BeginUpdate();

            try
            {
                board.SelectedObjects_Clear();
                filter.SetState_Enabled(false);

                try
                {
                    action();
                }
                finally
                {
                    filter.SetState_Enabled(wasEnabled);
                }
            }
            finally
            {
                board.SelectedObjects_EndUpdate();
            }

            board.ViewManager_UpdateViews();
        }

        public void NavigateToSourceOfGroup(IEnumerable<IPcbPrimitiveDataObject> navigableObjects)
        {
            if (navigableObjects == null)
            {
                return;
            }

            // Keeps only items that wrap an IPCB_Primitive2 with a shared union, and maps each to
            // that union's owner primitive.
            var primitives = navigableObjects
                .Where(item => (item.WrappedPcbObject as IPCB_Primitive2)?.GetState_SharedUnion() != null)
                .Select(item => (item.WrappedPcbObject as IPCB_Primitive2)?.GetState_SharedUnion()
                    ?.GetState_OwnerPrimitive())
                .ToList();
            // The board comes from the first owner primitive and must support IPCB_Board2;
            // otherwise nothing is selected.
            var board = primitives.FirstOrDefault()?.GetState_Board() as IPCB_Board2;

            if (board == null)
            {
                return;
            }

            InvokeNavigateTo(board, () =>
            {
                foreach (var primitive in primitives)
                {
                    board.SelectedObjects_Add(primitive);
                }
            });

            board.ViewManager_UpdateViews();
        }
    }
}
