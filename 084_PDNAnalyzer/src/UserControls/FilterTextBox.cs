using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PDNAnalyzer.CommonControl
{
    /// <summary>
    /// A text box that shows its hint (the text it is given first, in grey) until the user types; the hint is no
    /// filter.
    /// </summary>
    public class FilterTextBox : TextBox
    {
        private string hint;

        public FilterTextBox(IContainer container)
        {
            container?.Add(this);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (hint == null)
            {
                hint = Text;
            }
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Holds a filter: neither the hint nor blank.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(Text) && Text != hint;
        }

        protected override void OnEnter(EventArgs e)
        {
            if (Text == hint)
            {
                Text = "";
                ForeColor = SystemColors.WindowText;
            }
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (string.IsNullOrEmpty(Text))
            {
                ForeColor = SystemColors.GrayText;
                Text = hint;
            }
            base.OnLeave(e);
        }
    }
}
