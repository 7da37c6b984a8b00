/*
 * Wraps one native placement grid for a grid manager view, exposing its name, priority, color,
 * origin display, component-grid flag and enabled state. Getters first check that the grid still
 * has a native address and fall back to an empty string, 0 or false otherwise. Each setter runs
 * its change inside the document's InvokeDomainMethod, then asks the grid manager to re-resolve
 * grid priorities and advance its state ID, and afterwards raises the change under one of the
 * field-name constants. Update swaps in a new document object so later writes go through it.
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardGridManager
{
    internal class GridPlacementViewModel : NotifyPropertyChangedBase
    {
        public const string PriorityFieldName = "Priority";
        public const string NameFieldName = "Name";
        public const string ColorFieldName = "Color";
        public const string OriginFieldName = "ShowOrigin";
        public const string IsComponentGridFieldName = "IsComponentGrid";
        public const string EnabledFieldName = "Enabled";

        /// <summary>
        /// May be null; every call on it is null-conditional.
        /// </summary>
        private readonly IPCB_GridManager gridManager;

        private PcbBaseDocumentDataObject documentDataObject;

        public GridPlacementViewModel(PcbBaseDocumentDataObject documentDataObject, IPCB_PlacementGrid placementGrid, IPCB_GridManager gridManager)
        {
            this.documentDataObject = documentDataObject;
            this.gridManager = gridManager;

            this.PlacementGrid = placementGrid;
        }

        /// <summary>
        /// Only the document object changes; the grid and manager given at construction are kept,
        /// and no change event is raised.
        /// </summary>
        public void Update(PcbBaseDocumentDataObject newDocumentDataObject)
        {
            this.documentDataObject = newDocumentDataObject;
        }

        public IPCB_PlacementGrid PlacementGrid { get; }

        public string Name
        {
            get
            {
                return IsAvailable() ? PlacementGrid.GetProperty_NameW() : string.Empty;
            }
        }

        public uint Priority
        {
            get
            {
                return IsAvailable() ? PlacementGrid.GetProperty_Priority() : 0;
            }
        }

        public uint Color
        {
            get
            {
                return IsAvailable() ? PlacementGrid.GetProperty_Color() : 0;
            }
            set
            {
                // Both the normal and the large color receive the same value, so the two stay
                // equal after any edit made here.
                this.documentDataObject.InvokeDomainMethod(() =>
                {
                    PlacementGrid.SetProperty_Color(value);
                    PlacementGrid.SetProperty_ColorLarge(value);
                    // Priorities are re-resolved only after the grid property has changed, and the
                    // state ID is advanced last, inside the same domain call.
                    this.gridManager?.ResolveGridPriorities();
                    this.gridManager?.NextStateID();
                });
                OnPropertyChanged(ColorFieldName);
            }
        }

        public bool ShowOrigin
        {
            get
            {
                return IsAvailable() && PlacementGrid.GetProperty_ShowOrigin();
            }
            set
            {
                this.documentDataObject.InvokeDomainMethod(() =>
                {
                    PlacementGrid.SetProperty_ShowOrigin(value);
                    this.gridManager?.ResolveGridPriorities();
                    this.gridManager?.NextStateID();
                });
                OnPropertyChanged(OriginFieldName);
            }
        }

        public bool IsDefault
        {
            get
            {
                return IsAvailable() && PlacementGrid.GetProperty_IsDefault();
            }
        }

        public bool IsComponentGrid
        {
            get
            {
                return IsAvailable() && PlacementGrid.GetProperty_ComponentGrid();
            }
            set
            {
                this.documentDataObject.InvokeDomainMethod(() =>
                {
                    PlacementGrid.SetProperty_ComponentGrid(value);
                    this.gridManager?.ResolveGridPriorities();
                    this.gridManager?.NextStateID();
                });
                OnPropertyChanged(IsComponentGridFieldName);
            }
        }

        public bool Enabled
        {
            get
            {
                return IsAvailable() && PlacementGrid.GetProperty_Enabled();
            }
            set
            {
                this.documentDataObject.InvokeDomainMethod(() =>
                {
                    PlacementGrid.SetProperty_Enabled(value);
                    this.gridManager?.ResolveGridPriorities();
                    this.gridManager?.NextStateID();
                });

                OnPropertyChanged(EnabledFieldName);
            }
        }

        /// <summary>
        /// A grid counts as available only when the reference is non-null and its native object
        /// address is not zero; the setters do not perform this check.
        /// </summary>
        private bool IsAvailable()
        {
            return PlacementGrid != null && PlacementGrid.I_ObjectAddress() != IntPtr.Zero;
        }
    }
}
