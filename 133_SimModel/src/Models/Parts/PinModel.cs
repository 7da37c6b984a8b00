/*
 * Keeps the two pin names of one mapping row; writes through either property go through SetAndRun,
 * which runs the PinChanged callback so the owner can react to an edited mapping, while the two
 * name collections supply the choices for each side.
 */
using System;
using System.Collections.ObjectModel;
using Melnotro.Controls.Wpf;

namespace SimModel.Models.Parts
{
    /// <summary>
    /// One row of the pin mapping: a symbol pin and the model pin it is joined to.
    /// </summary>
    public class PinModel : NotifyPropertyChangedBase
    {
        private string schPin;
        private string modelPin;

        public PinModel(string schPin, string modelPin)
        {
            // The fields are set directly rather than through the properties, so the initial
            // values never invoke PinChanged.
            this.schPin = schPin;
            this.modelPin = modelPin;
        }

        /// <summary>
        /// Holds a single handler: assigning replaces any earlier one, and null leaves edits
        /// unreported.
        /// </summary>
        public Action PinChanged { get; set; }

        public ObservableCollection<string> AvailableSchPinNames { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> AvailableModelPinNames { get; } = new ObservableCollection<string>();

        public string SchPin
        {
            get { return schPin; }
            set { SetAndRun(ref schPin, value, () => PinChanged?.Invoke()); }
        }

        public string ModelPin
        {
            get { return modelPin; }
            set { SetAndRun(ref modelPin, value, () => PinChanged?.Invoke()); }
        }
    }
}
