/*
 * Formats and parses gloss width and gap lengths that may hold one of four negative mode codes
 * instead of a real length. On display a code such as -2 becomes its localized label, and any
 * other value gets the normal length formatting. On input the text is first looked up among the
 * labels and the matching code is returned; otherwise the base length parsing decides.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.PCB.DocumentViews.Helpers;
using Melnotro.PCB.DocumentViews.Properties;
using RT_PCB;

namespace Melnotro.PCB.DocumentViews.Converters
{
    public class GlossLengthValueConverter : LengthValueConverter
    {
        /// <summary>
        /// Maps each mode code to its label; PcbGlossRepository.Initialize adds the same four codes
        /// to the panel's width and gap choices.
        /// </summary>
        private Dictionary<int, string> lengthModes = new Dictionary<int, string>
        {
            {-4, Resources.PCBGlossPanel_LengthCurrent},
            {-1, Resources.PCBGlossPanel_LengthMin},
            {-3, Resources.PCBGlossPanel_LengthMax},
            {-2, Resources.PCBGlossPanel_LengthPreferred}
        };

        private Dictionary<int, string> diffPairLenghtModes = new Dictionary<int, string>
        {
            {-4, Resources.PCBGlossPanel_LengthCurrent},
            {-1, Resources.PCBGlossPanel_LengthMin},
            {-3, Resources.PCBGlossPanel_LengthMax},
            {-2, Resources.PCBGlossPanel_LengthPreferred}
        };

        public bool IsDiffPair { get; set; }

        protected override string GetCurrentValue(object[] values)
        {
            int propertyValue = System.Convert.ToInt32(values[0]);

            // Display picks the table by this converter's own IsDiffPair, while input parsing
            // below picks it by Wrapper.IsDiffPair.
            if (IsDiffPair && diffPairLenghtModes.ContainsKey(propertyValue))
            {
                return diffPairLenghtModes[propertyValue];
            }

            if (!IsDiffPair && lengthModes.ContainsKey(propertyValue))
            {
                return lengthModes[propertyValue];
            }

            return base.GetCurrentValue(values);
        }


        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string errorMessage;
            object[] convertedValue;

            // A mode label passes validation because this class's TryConvertBack tries the labels
            // before the length parsing.
            return new ValidationResult(this.TryConvertBack(value, null, out convertedValue, out errorMessage), errorMessage);
        }

        protected override bool TryConvertBack(object value, object parameter, out object[] result, out string errorMessage)
        {
            try
            {
                if (this.Wrapper?.IsDiffPair == true)
                {
                    // Reverses the table into label-to-code with invariant, case-insensitive keys;
                    // labels that compared equal would make ToDictionary throw, which the catch
                    // reports as a failure.
                    var modeMap = diffPairLenghtModes.ToDictionary(x => x.Value, x => x.Key, StringComparer.InvariantCultureIgnoreCase);

                    if (modeMap.ContainsKey(value.ToString()))
                    {
                        result = new[] {modeMap[value.ToString()], Binding.DoNothing};
                        errorMessage = null;
                        return true;
                    }
                }
                else
                {
                    var modeMap = lengthModes.ToDictionary(x => x.Value, x => x.Key, StringComparer.InvariantCultureIgnoreCase);

                    if (modeMap.ContainsKey(value.ToString()))
                    {
                        result = new[] {modeMap[value.ToString()], Binding.DoNothing};
                        errorMessage = null;
                        return true;
                    }
                }

                return base.TryConvertBack(value, parameter, out result, out errorMessage);
            }
            catch (Exception exception)
            {
                // Null input fails at value.ToString() and lands here, giving UnsetValue for both
                // entries and the exception text as the message.
                result = new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
                errorMessage = exception.Message;
                return false;
            }
        }
    }
}
