/*
 * Holds one board stack report column for binding: a fixed Name and a Show flag that notifies on
 * change.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.PCB.Dialogs.BoardStackReportPropertiesDialog.ViewModels
{
    public class BoardStackReportColumnViewModel : NotifyPropertyChangedBase
    {
        private bool show;

        public BoardStackReportColumnViewModel(string name, bool show)
        {
            Name = name;
            // Sets the field, not the property, so no change notice fires during construction.
            this.show = show;
        }

        public string Name { get; }

        public bool Show
        {
            get { return show; }
            set { Set(ref show, value); }
        }
    }
}
