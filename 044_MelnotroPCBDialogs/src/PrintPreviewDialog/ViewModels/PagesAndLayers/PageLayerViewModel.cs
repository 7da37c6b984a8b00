/*
 * Presents one layer of a print page and writes the user's changes through to the page and to the
 * print preview repository. Selection is forwarded to the owning PageViewModel, seen as an
 * ILayerManager, which adds or removes the layer. Color and drill-range changes go to the
 * repository, keyed by layer ID or by page and layer index, and are followed by a preview
 * invalidation. The drill pickers bind to ElectricalLayers. At first this list holds only the
 * model's current drill layers; LoadElectricalLayersCommand refills it with every electrical
 * layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Controls.TreeListViews.Contracts;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;
using Melnotro.PCB.Dialogs.Properties;
using PageLayer = Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers.PageLayer;
using Page = Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers.Page;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    public class PageLayerViewModel
        : NotifyPropertyChangedBase
        , ILayerColorSource
        , ILayerTreeItem
    {
        /// <summary>
        /// This is the PageViewModel passed to the constructor. It supplies the page index and
        /// layer indexes and applies page-level changes.
        /// </summary>
        private readonly ILayerManager                    layerManager;
        private readonly IPCBPrintPreviewRepository       repository;
        private          ICommand                         configureDrillSymbolsCommand;
        private          ICommand                         loadElectricalLayersCommand;
        private          ICommand                         closeLayerDetailsCommand;
        /// <summary>
        /// This is true only while LoadElectricalLayers clears and refills ElectricalLayers. Any
        /// drill-layer write that arrives in that window is dropped rather than stored in the model
        /// and repository.
        /// </summary>
        private          Boolean                          isInElectricalLayersUpdateState;
        private          Boolean                          isDrillLayersInitialized;
        private          Boolean                          isSelected;
        private          Boolean                          isLayerDetailsOpen;

        public PageLayerViewModel(PageViewModel sourcePage, PageLayer layer, IPCBPrintPreviewRepository repository)
        {
            this.Model        = layer;
            this.layerManager = sourcePage;
            this.repository   = repository;

            // The initial selection comes from whether the page model already lists this layer.
            // The field is set directly, so construction neither calls AddLayerToPage nor raises
            // SelectionChanged.
            this.isSelected = sourcePage.Model.Layers.Contains(layer);

            this.LayerFreePrimitivesValueViewModel = new LayerFreePrimitivesValueViewModel(this.Model, this.layerManager, repository);
            this.ComponentsPrimitivesViewModel     = new ComponentsPrimitivesViewModel(this.Model, this.layerManager, repository);
            this.OthersPrimitivesViewModel         = new OthersPrimitivesViewModel(this.Model, this.layerManager, repository);

            this.InitializeDrillLayers();
        }

        /// <summary>
        /// Maps each primitive state to its display text. The three concrete states get
        /// space-padded labels, and Undefined gets an unpadded prompt text.
        /// </summary>
        public static Dictionary<PageLayerPrimitiveState, String> CommonLayerStates { get; } = new Dictionary<PageLayerPrimitiveState, String>
        {
            [PageLayerPrimitiveState.Full  ] = $"   {Properties.Resource.PrintPreviewDialog_Layers_Full}   ",
            [PageLayerPrimitiveState.Draft ] = $"   {Properties.Resource.PrintPreviewDialog_Layers_Draft}  ",
            [PageLayerPrimitiveState.Hide  ] = $"   {Properties.Resource.PrintPreviewDialog_Layers_Hide}   ",
            [PageLayerPrimitiveState.Undefined] = Properties.Resource.PrintPreviewDialog_Layers_SelectPrimitive
        };

        public          PageLayer Model { get; set; }

        public          ObservableCollection<Layer> ElectricalLayers { get; } = new ObservableCollection<Layer>();

        /// <summary>
        /// This stands in for null in the drill pickers. Both setters recognise it by reference, so
        /// a different Layer with the same name is not treated as it.
        /// </summary>
        private static readonly Layer DeterminedByLayerStack = new Layer
        {
            Name = Properties.Resource.PrintPreviewDialog_Layers_DrillLayers_DeterminedLayerStack
        };

        public event EventHandler SelectionChanged;

        public Boolean IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                // Whatever Set reports, the page update, the closing of the details and
                // SelectionChanged below all run on every assignment, including one that repeats
                // the current value.
                this.Set(ref isSelected, value);

                if (value)
                {
                    this.layerManager.AddLayerToPage(this);
                }
                else
                {
                   this.layerManager.RemoveLayerFromPage(this);
                }

                this.CloseLayerDetails();
                this.OnSelectionChanged();
            }
        }

        public Boolean IsLayerDetailsOpen
        {
            get
            {
                return this.isLayerDetailsOpen;
            }

            set
            {
                this.Set(ref isLayerDetailsOpen, value);
            }
        }

        public LayerFreePrimitivesValueViewModel LayerFreePrimitivesValueViewModel { get; }

        public ComponentsPrimitivesViewModel ComponentsPrimitivesViewModel { get; }

        public OthersPrimitivesViewModel OthersPrimitivesViewModel { get; }

        public ICommand ConfigureDrillSymbolsCommand
        {
            get
            {
                // Each command is created on first read and then cached, so every binding receives
                // the same instance.
                return this.configureDrillSymbolsCommand ?? ( this.configureDrillSymbolsCommand = new SimpleCommand(ConfigureDrillSymbols) );
            }
        }

        public ICommand LoadElectricalLayersCommand
        {
            get
            {
                return this.loadElectricalLayersCommand ?? ( this.loadElectricalLayersCommand = new SimpleCommand(LoadElectricalLayers) );
            }
        }

        public ICommand CloseLayerDetailsCommand
        {
            get
            {
                return this.closeLayerDetailsCommand ?? ( this.closeLayerDetailsCommand = new SimpleCommand(CloseLayerDetails) );
            }
        }


        /// <summary>
        /// This is false only when the layer ID is 0. The Color accessors pass the ID to the
        /// repository without this check.
        /// </summary>
        public Boolean IsColorAvailable { get { return this.Model.LayerId.ID != 0; } }

        public Color Color
        {
            get
            {
                return this.repository.GetPageLayerColor(Model.LayerId.ID);
            }

            // The color is stored in the repository under the layer ID. The preview is then
            // invalidated and this model is handed to UpdateSameModels. No property-changed is
            // raised for Color here.
            set
            {
                this.repository.SetPageLayerColor(Model.LayerId.ID, value);
                this.layerManager.SendPreviewInvalidateMessage();
                this.layerManager.UpdateSameModels(this.Model);
            }
        }

        /// <summary>
        /// Falls back to PageColorSet.Mono when the repository is not an IPrintSettingsRepository
        /// or returns no color set.
        /// </summary>
        public PageColorSet Palette { get { return ( this.repository as IPrintSettingsRepository )?.GetColorSet() ?? PageColorSet.Mono; } }

        public String Name
        {
            get
            {
                return this.Model.Name;
            }

            set
            {
                // An unchanged name returns early. A real change raises Color as well as Name, so
                // bound color displays read the repository again.
                if (this.Model.Name == value)
                    return;

                this.Model.Name = value;
                this.RaisePropertyChanged(nameof(Color));
                this.RaisePropertyChanged(nameof(Name));
            }
        }
        public Boolean HasShortName => !String.IsNullOrEmpty(this.Model.ShortName);
        public Boolean IsEmpty { get { return this.Model.IsEmpty; } }
        public Boolean IsCustomLayerPair { get { return this.Model.IsCustomLayerPair; } }
        public String ShortName { get { return this.Model.ShortName; } }

        public Layer FirstDrillLayer
        {
            get
            {
                // A null model value is shown as the DeterminedByLayerStack entry, so the picker
                // always receives an item.
                return this.Model.DrillLayerFirst ?? DeterminedByLayerStack;
            }

            set
            {
                if (this.isInElectricalLayersUpdateState)
                    return;

                // When this setter is given DeterminedByLayerStack, null is stored in the model
                // and the default layer ID is sent to the repository.
                Layer drillLayer = ReferenceEquals(value, DeterminedByLayerStack) ? null : value;

                // SetAndRun leaves everything untouched when the model already holds drillLayer.
                // For example, choosing DeterminedByLayerStack while the model holds null compares
                // null with null and sends nothing. Otherwise the model is updated first, then the
                // repository receives the page index, this layer's index and the layer ID, or the
                // ID type's default when drillLayer is null.
                this.SetAndRun(model => model.DrillLayerFirst, drillLayer, layer => this.repository.SetLayerDrillFirst(this.layerManager.PageIndex, this.layerManager.GetLayerIndex(this.Model), layer?.LayerId.ID ?? default));
            }
        }

        public Layer LastDrillLayer
        {
            get
            {
                return this.Model.DrillLayerLast ?? DeterminedByLayerStack;
            }

            set
            {
                // As with FirstDrillLayer, writes are dropped during a reload, and the sentinel is
                // translated to null before storing.
                if (this.isInElectricalLayersUpdateState)
                    return;

                Layer drillLayer = ReferenceEquals(value, DeterminedByLayerStack) ? null : value;

                this.SetAndRun(model => model.DrillLayerLast, drillLayer, layer => this.repository.SetLayerDrillLast(this.layerManager.PageIndex, this.layerManager.GetLayerIndex(this.Model), layer?.LayerId.ID ?? default));
            }
        }

        /// <summary>
        /// Runs its body only once per instance. It seeds ElectricalLayers with the model's first
        /// and last drill layers, so the pickers can show the current choices before the full list
        /// is loaded. If both are null the list stays empty; if both are the same object it is
        /// added twice.
        /// </summary>
        private void InitializeDrillLayers()
        {
            if (this.isDrillLayersInitialized)
                return;

            try
            {
                this.ElectricalLayers.Clear();

                Layer firstDrillLayer = this.Model.DrillLayerFirst;

                if (firstDrillLayer != null)
                    this.ElectricalLayers.Add(firstDrillLayer);

                Layer lastDrillLayer = this.Model.DrillLayerLast;

                if (lastDrillLayer != null)
                    this.ElectricalLayers.Add(lastDrillLayer);
            }
            finally
            {
                // The flag is set in finally, so a failure while adding still blocks any retry.
                this.isDrillLayersInitialized = true;
            }
        }

        /// <summary>
        /// Reads the model property through the compiled expression and returns false when
        /// Object.Equals finds no change. The expression body must be a member access naming a
        /// settable PageLayer property, or the cast or Expression.Property throws. Notifications
        /// use the caller's name, such as FirstDrillLayer, not the model member's name.
        /// </summary>
        protected virtual bool SetAndRun<TProperty>(Expression<Func<PageLayer, TProperty>> expression, TProperty value, Action<TProperty> action, [CallerMemberName] String propertyName = null)
        {
            if (Object.Equals(expression.Compile().Invoke(Model), value))
                return false;

            this.OnPropertyChanging(propertyName);

            String             name           = ( (MemberExpression)expression.Body ).Member.Name;
            ParameterExpression parameter      = Expression.Parameter(typeof( PageLayer ));
            ParameterExpression valueParameter = Expression.Parameter(typeof( TProperty ), name);

            // Builds and compiles an assignment lambda of the form (model, value) => model.Member
            // = value on each call, then applies it to Model.
            Expression.Lambda<Action<PageLayer, TProperty>>(Expression.Assign(Expression.Property(parameter, name), valueParameter), new[ ] { parameter, valueParameter }).Compile().Invoke(Model, value);

            this.OnPropertyChanged(propertyName);

            // The side action runs after the model write and the property-changed notification, so
            // repository calls see the new model value.
            action?.Invoke(value);

            return true;
        }

        /// <summary>
        /// The preview is invalidated once the dialog call returns, so changed drill symbols are
        /// redrawn.
        /// </summary>
        private void ConfigureDrillSymbols()
        {
            this.repository.ShowDrillSymbolsDialog();
            this.layerManager.SendPreviewInvalidateMessage();
        }

        /// <summary>
        /// Replaces the seeded drill layers with the repository's full electrical layer list. Both
        /// picker properties are then re-raised so the bindings reselect the current values from
        /// the new items.
        /// </summary>
        private void LoadElectricalLayers()
        {
            this.isInElectricalLayersUpdateState = true;

            try
            {
                this.ElectricalLayers.Clear();

                IEnumerable<Layer> layers = this.repository.GetElectricalLayers();

                foreach (Layer layer in layers)
                    this.ElectricalLayers.Add(layer);

                // These notifications are raised while the update flag is still set, so values the
                // pickers write back in response are dropped as well.
                this.RaisePropertyChanged(nameof(FirstDrillLayer));
                this.RaisePropertyChanged(nameof(LastDrillLayer));
            }
            finally
            {
                // The flag is reset in finally, so a throwing repository does not leave the drill
                // setters permanently disabled.
                this.isInElectricalLayersUpdateState = false;
            }
        }

        private void CloseLayerDetails()
        {
            this.IsLayerDetailsOpen = false;
        }

        /// <summary>
        /// Raised after every IsSelected assignment; LayerCollectionTreeAdapter subscribes to this
        /// to refresh its counts.
        /// </summary>
        protected virtual void OnSelectionChanged()
        => SelectionChanged?.Invoke(this, EventArgs.Empty);
    }
}
