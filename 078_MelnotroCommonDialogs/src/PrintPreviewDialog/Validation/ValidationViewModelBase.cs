using System.ComponentModel;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Validation
{
    /// <summary>
    /// Base of the settings view models that report whether their values are valid, and announce
    /// a property before it changes.
    /// </summary>
    public abstract class ValidationViewModelBase : NotifyPropertyChangedBase, INotifyPropertyChanging
    {
        public event PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanging(string propertyName)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
    }
}
