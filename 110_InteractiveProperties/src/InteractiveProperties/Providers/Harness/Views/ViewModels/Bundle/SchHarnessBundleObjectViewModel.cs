/*
 * Exposes one harness bundle object to WPF binding, with almost every property read from or
 * written to the wrapped model. The only setter that raises change notifications is the one for
 * length type. It notifies the parent bundle view model and then raises change events for its own
 * dependent length properties. The length-type choices come from the shared description table,
 * filtered by what the model allows, and highlighting is toggled through a command.
 */
using System.Linq;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.ViewModels.Utils;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels.Bundle
{
    public class SchHarnessBundleObjectViewModel : BaseViewModel
    {
        /// <summary>
        /// Wrapped model that holds the actual state; this view model keeps no copies of its
        /// values.
        /// </summary>
        private IHarnessBundleObject BundleObjectModel { get; set; }
        private ICommand toggleIsHighlightedStateCommand;

        protected IHarnessBundleObjectsSource BundleObjectsSource { get; }

        /// <summary>
        /// Parent view model, told to refresh whenever the length type changes here.
        /// </summary>
        private IHarnessBundleObjectsViewModel BundleObjectViewModel { get; }


        public SchHarnessBundleObjectViewModel(IHarnessBundleObject bundleObjectWrapper, IHarnessBundleObjectsSource bundleObjectsSource, IHarnessBundleObjectsViewModel bundleObjectViewModel)
        {
            BundleObjectModel = bundleObjectWrapper;
            BundleObjectsSource = bundleObjectsSource;
            BundleObjectViewModel = bundleObjectViewModel;
        }

        public string Name => BundleObjectModel.Name;

        public string FromDescription => BundleObjectModel.FromDescription;

        public string ToDescription => BundleObjectModel.ToDescription;

        public bool IsJumper => BundleObjectModel.IsJumper;

        public THarnessWireLengthType LengthType
        {
            get => BundleObjectModel.LengthType;
            // A new length type can change whether length and offset are editable and what values
            // they show, so the parent is refreshed first and then all five dependent bindings are
            // raised.
            set
            {
                BundleObjectModel.LengthType = value;

                BundleObjectViewModel.NotifyPropertiesChanged();
                OnPropertyChanged(nameof(LengthType));
                OnPropertyChanged(nameof(IsWireLengthEnabled));
                OnPropertyChanged(nameof(Length));
                OnPropertyChanged(nameof(IsWireLengthOffsetEnabled));
                OnPropertyChanged(nameof(LengthOffset));
            }
        }



        public bool IsWireLengthEnabled => BundleObjectModel.IsWireLengthEnabled;

        /// <summary>
        /// Length and LengthOffset write straight to the model and raise no PropertyChanged of
        /// their own.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<long> Length
        {
            get => BundleObjectModel.Length;
            set => BundleObjectModel.Length = value;
        }

        public bool IsWireLengthOffsetEnabled => BundleObjectModel.IsWireLengthOffsetEnabled;

        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<long> LengthOffset
        {
            get => BundleObjectModel.LengthOffset;
            set => BundleObjectModel.LengthOffset = value;
        }

        /// <summary>
        /// Created on first read and cached in the field, so every binding gets the same command
        /// instance.
        /// </summary>
        public ICommand ToggleIsHighlightedStateCommand =>
            toggleIsHighlightedStateCommand ?? (toggleIsHighlightedStateCommand = new DelegateCommand(ToggleIsHighlightedState));
        public void ToggleIsHighlightedState() => BundleObjectModel.ToggleIsHighlightedState();

        public System.Collections.Generic.Dictionary<THarnessWireLengthType, string> LengthTypeDescription
        {
            // Rebuilt as a new dictionary on every read, keeping only the table entries whose key
            // the model accepts in IsLengthTypeAllowed.
            get
            {
                return EnumsDescriptionUtils.HarnessWireLengthTypeDescriptions
                    .Where(d => ShowLengthTypeItem(d.Key))
                    .ToDictionary(d => d.Key, d => d.Value);
            }
        }
        /// <summary>
        /// Looks up the current type in the filtered dictionary, so the lookup only succeeds while
        /// the model allows its own current length type.
        /// </summary>
        public string LengthTypeText => LengthTypeDescription[LengthType];

        public override MeasurementSystem MeasurementSystem => BundleObjectModel.MeasurementSystem;

        public THarnessLengthUnit LengthUnit => BundleObjectModel.LengthUnit;
        private bool ShowLengthTypeItem(THarnessWireLengthType type)
        {
            return BundleObjectModel.IsLengthTypeAllowed(type);
        }
    }
}
