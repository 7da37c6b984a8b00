using System;
using Melnotro.Controls.Wpf;

namespace Melnotro.PinsPanel.ViewModels
{
    /// <summary>
    /// A column of the pins table: the row property it shows, and where it stands.
    /// </summary>
    public class PinsTableColumn : NotifyPropertyChangedBase
    {
        private bool visible;
        private int visibleIndex;

        public event EventHandler VisibilityChanged;

        public string Header { get; set; }

        public string FieldName { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (Set(ref visible, value))
                {
                    VisibilityChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { Set(ref visibleIndex, value); }
        }
    }
}
