/*
 * Links one view model property to an editor. It passes the property's value, state and possible
 * values through, and relays the property's change notifications under the same names. Bind
 * subscribes to the property and ClearBind unsubscribes, and ReBind does both when the binder
 * moves to another property. With no property bound, reads fall back to no value, disabled, hidden
 * and read-only.
 */
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Carries one view model property to its editor: its value, possible values and state, and
    /// relays the property's change notifications under the same names.
    /// </summary>
    public class ContentBinder : INotifyPropertyChanged
    {
        public ContentBinder(IViewModel viewModel, IViewModelProperty viewModelProperty)
        {
            Bind(viewModel, viewModelProperty);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public System.Action<string> ValueChanged { get; set; }

        public IViewModel ViewModel { get; private set; }

        public IViewModelProperty PropertyViewModel { get; private set; }

        public object Value
        {
            get => PropertyViewModel?.Value;
            // Writing needs a bound property; with none this throws.
            set => PropertyViewModel.Value = value;
        }

        public bool Enabled => PropertyViewModel?.Enabled ?? false;

        public bool Visible => PropertyViewModel?.Visible ?? false;

        /// <summary>
        /// Defaults to true, while Enabled and Visible default to false, so an unbound editor is
        /// locked either way.
        /// </summary>
        public bool ReadOnly => PropertyViewModel?.ReadOnly ?? true;

        /// <summary>
        /// A cached copy of the property's list. It is refreshed on bind and when the property
        /// reports a PossibleValues change; reads in between see the cache.
        /// </summary>
        public IEnumerable<object> PossibleValues { get; private set; }

        public bool IsWrapperDefinedValueProperty => PropertyViewModel?.IsWrapperDefinedValueProperty() ?? false;

        public void UpdatePossibleValues()
        {
            PossibleValues = PropertyViewModel?.PossibleValues;
        }

        public void ReBind(IViewModel viewModel, IViewModelProperty viewModelProperty)
        {
            // Unsubscribes from the old property first, so it stops forwarding its changes into
            // this binder.
            ClearBind();
            Bind(viewModel, viewModelProperty);
            // Listeners that read through PropertyViewModel then pick up the new property.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PropertyViewModel)));
        }

        /// <summary>
        /// PropertyViewModel stays set afterwards. A second call is harmless because removing a
        /// handler that is not subscribed does nothing.
        /// </summary>
        public void ClearBind()
        {
            if (PropertyViewModel != null)
            {
                PropertyViewModel.PropertyChanged -= PropertyViewModel_PropertyChanged;
            }
        }

        private void Bind(IViewModel viewModel, IViewModelProperty viewModelProperty)
        {
            ViewModel = viewModel;
            PropertyViewModel = viewModelProperty;
            UpdatePossibleValues();
            if (PropertyViewModel != null)
            {
                PropertyViewModel.PropertyChanged += PropertyViewModel_PropertyChanged;
            }
        }

        private void PropertyViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IViewModelProperty.PossibleValues):
                    // The cache is refreshed before the name is forwarded below, so PossibleValues
                    // listeners read the new list.
                    UpdatePossibleValues();
                    break;
                case nameof(IViewModelProperty.Value):
                    // ValueChanged gets the value as text, or null when the value is null.
                    ValueChanged?.Invoke(Value?.ToString());
                    break;
                case nameof(IViewModelProperty.Excluded):
                    // Returns before forwarding, so Excluded changes never reach this binder's
                    // listeners.
                    return;
            }

            // Every other name is forwarded unchanged. For example, an Enabled change makes
            // listeners re-read Enabled above.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.PropertyName));
        }
    }
}
