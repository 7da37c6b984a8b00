using System;
using System.Globalization;
using System.Windows.Forms;
using PDNA.Common;

namespace UITest
{
    /// <summary>
    /// A text box for a number, whole or real as its TextType says; keys that can't be part of one are refused.
    /// </summary>
    public class RealNumberTextBox : TextBox
    {
        public StringUtils.NumberTextType TextType { get; set; } = StringUtils.NumberTextType.Real;

        /// <summary>
        /// The number the text holds, 0 when it holds none.
        /// </summary>
        public double TextValue
        {
            get
            {
                double value;
                return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
            set
            {
                Text = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            bool allowed = char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || e.KeyChar == '-'
                || TextType == StringUtils.NumberTextType.Real && (e.KeyChar == '.' || e.KeyChar == 'e' || e.KeyChar == 'E');
            e.Handled = !allowed;
            base.OnKeyPress(e);
        }
    }
}
