/*
 * Wraps each device model of a network in a view model that holds a selection flag, the component
 * the device sits on and the name shown for it. Create picks the subclass from the model's runtime
 * type. The subclasses add nothing but the VRM base's typed access, so the type alone tells the
 * view which kind of element it holds.
 */
using PDNA.DataModel;

namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// A device of a network as the network view shows it: the model and the component it sits on.
    /// </summary>
    public abstract class ElementViewModel : ViewModelBase<CompPinModel>, ISelectable
    {
        /// <summary>
        /// Backing field of Selected, written only through the base class's SetProperty.
        /// </summary>
        private bool selected;

        protected ElementViewModel(CompPinModel model)
        {
            Model = model;
        }

        public bool Selected
        {
            get { return selected; }
            set { SetProperty(ref selected, value); }
        }

        /// <summary>
        /// The component of the device's first terminal.
        /// </summary>
        public ComponentObject Component
        {
            get
            {
                // Terminals are tried in this order, and the first non-null one wins; the result
                // is null for any other model kind, or when that terminal is unset.
                TerminalModel terminal = (Model as PowerGroundCompPinModel)?.PowerTerminal ?? (Model as SeriesElementModel)?.InTerminal
                    ?? (Model as LinearVRMModel)?.InTerminal ?? (Model as SwitchedModeVRMModelBase)?.InPlusTerminal;
                return terminal?.Component;
            }
        }

        /// <summary>
        /// Without a component, the name falls back to the device type's text.
        /// </summary>
        public string Name => Component?.Designator ?? Model.DeviceType.ToString();

        /// <summary>
        /// The view model of the model's kind.
        /// </summary>
        public static ElementViewModel Create(CompPinModel model)
        {
            // The first matching case wins, so where one model type derives from another, the more
            // specific case must come first.
            switch (model)
            {
                case BatterySourceModel _: return new BatteryViewModel(model);
                case CurrentLoadModel _: return new CurrentLoadViewModel(model);
                case ResisterLoadModel _: return new ResistorViewModel(model);
                case SeriesElementModel _: return new SeriesElementViewModel(model);
                case PassiveModel _: return new PassivesViewModel(model);
                case LinearVRMModel _: return new LinearVRMViewModel(model);
                case SwitchedModeSenseVRMModel _: return new SwitchedModeSenseVRMViewModel(model);
                // Every model not matched above becomes a switched-mode VRM view model.
                default: return new SwitchedModeVRMViewModel(model);
            }
        }
    }

    public abstract class VRMViewModelBase : ElementViewModel
    {
        protected VRMViewModelBase(CompPinModel model) : base(model)
        {
        }

        /// <summary>
        /// The cast runs on every access and throws for a model that is not a
        /// VoltageRegulatorModel.
        /// </summary>
        public VoltageRegulatorModel Vrm => (VoltageRegulatorModel)Model;
    }

    public class BatteryViewModel : ElementViewModel
    {
        public BatteryViewModel(CompPinModel model) : base(model)
        {
        }
    }

    public class CurrentLoadViewModel : ElementViewModel
    {
        public CurrentLoadViewModel(CompPinModel model) : base(model)
        {
        }
    }

    public class ResistorViewModel : ElementViewModel
    {
        public ResistorViewModel(CompPinModel model) : base(model)
        {
        }
    }

    public class SeriesElementViewModel : ElementViewModel
    {
        public SeriesElementViewModel(CompPinModel model) : base(model)
        {
        }
    }

    public class PassivesViewModel : ElementViewModel
    {
        public PassivesViewModel(CompPinModel model) : base(model)
        {
        }
    }

    public class LinearVRMViewModel : VRMViewModelBase
    {
        public LinearVRMViewModel(CompPinModel model) : base(model)
        {
        }
    }

    public class SwitchedModeVRMViewModel : VRMViewModelBase
    {
        public SwitchedModeVRMViewModel(CompPinModel model) : base(model)
        {
        }
    }

    public class SwitchedModeSenseVRMViewModel : VRMViewModelBase
    {
        public SwitchedModeSenseVRMViewModel(CompPinModel model) : base(model)
        {
        }
    }
}
