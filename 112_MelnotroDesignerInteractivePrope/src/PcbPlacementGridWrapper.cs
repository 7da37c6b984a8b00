/*
 * Exposes a PCB placement grid's priority, name, colour, component-grid flag, enabled state and
 * origin display as editable properties, reading and writing through the IPCB_PlacementGrid that
 * GetWrappedObject returns. If no grid is available, the getters return 0, an empty string or
 * false, and the setters return early without writing or notifying. When a grid is present, each
 * setter makes its domain call inside InvokeDomainMethod and then raises NotifyPropertyChanged for
 * that property alone. NotifyAllPropertiesChanged runs the base refresh and then raises events for
 * the grid-specific properties.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbPlacementGridWrapper : PcbPlacementGuideWrapper
    {
        public PcbPlacementGridWrapper(IPCB_PlacementGrid containedObject, IMeasurementSystemProvider pcbDataObject)
            : base(containedObject, pcbDataObject)
        {
        }

        public PcbPlacementGridWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject)
            : base(emptyValue, pcbDataObject)
        {
        }

        /// <summary>
        /// Comparing with true turns a missing grid into false rather than null.
        /// </summary>
        public bool IsDefault => PlacementGrid?.GetProperty_IsDefault() == true;

        public uint Priority
        {
            get => PlacementGrid?.GetProperty_Priority() ?? 0;
            set
            {
                // This early return also skips the change notification, so a view bound to a null
                // grid sees no event.
                if (PlacementGrid == null) return;

                InvokeDomainMethod(() => { PlacementGrid.SetProperty_Priority(value); });

                NotifyPropertyChanged(nameof(Priority));
            }
        }

        public string Name
        {
            get => PlacementGrid?.GetProperty_NameW() ?? string.Empty;
            set
            {
                if (PlacementGrid == null) return;

                InvokeDomainMethod(() => { PlacementGrid.SetProperty_NameW(value); });

                NotifyPropertyChanged(nameof(Name));
            }
        }

        public uint Color
        {
            get => PlacementGrid?.GetProperty_Color() ?? 0;
            set
            {
                if (PlacementGrid == null) return;

                // Both colour properties receive the same value so that they stay in step; the
                // getter reads only Color.
                InvokeDomainMethod(() =>
                {
                    PlacementGrid.SetProperty_Color(value);
                    PlacementGrid.SetProperty_ColorLarge(value);
                });

                NotifyPropertyChanged(nameof(Color));
            }
        }

        public bool IsComponentGrid
        {
            get => PlacementGrid?.GetProperty_ComponentGrid() == true;
            set
            {
                if (PlacementGrid == null) return;

                InvokeDomainMethod(() => { PlacementGrid.SetProperty_ComponentGrid(value); });

                NotifyPropertyChanged(nameof(IsComponentGrid));
            }
        }

        /// <summary>
        /// This is not simply the negation of IsDefault. With no grid, IsDefault is false and
        /// IsOriginConfigurable is true, because null != true holds.
        /// </summary>
        public bool IsOriginConfigurable => PlacementGrid?.GetProperty_IsDefault() != true;

        public bool Enabled
        {
            get => PlacementGrid?.GetProperty_Enabled() == true;
            set
            {
                if (PlacementGrid == null) return;

                InvokeDomainMethod(() => { PlacementGrid.SetProperty_Enabled(value); });

                NotifyPropertyChanged(nameof(Enabled));
            }
        }

        public bool ShowOrigin
        {
            get => PlacementGrid?.GetProperty_ShowOrigin() == true;
            set
            {
                if (PlacementGrid == null) return;

                InvokeDomainMethod(() => { PlacementGrid.SetProperty_ShowOrigin(value); });

                NotifyPropertyChanged(nameof(ShowOrigin));
            }
        }

        /// <summary>
        /// The grid is fetched again through GetWrappedObject on every access instead of being
        /// cached in a field.
        /// </summary>
        public IPCB_PlacementGrid PlacementGrid => GetWrappedObject<IPCB_PlacementGrid>();

        public override void NotifyAllPropertiesChanged()
        {
            base.NotifyAllPropertiesChanged();

            NotifyPropertyChanged(nameof(IsDefault));
            NotifyPropertyChanged(nameof(Priority));
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(Color));
            NotifyPropertyChanged(nameof(IsComponentGrid));
            NotifyPropertyChanged(nameof(Enabled));
            NotifyPropertyChanged(nameof(ShowOrigin));
        }
    }
}
