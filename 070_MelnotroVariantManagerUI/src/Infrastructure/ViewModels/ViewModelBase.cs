using Melnotro.Controls.Wpf;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.VariantManager.UI.Infrastructure.ViewModels
{
    /// <summary>
    /// Base of the plug-in's view models: change notification, the shared messenger, a title and
    /// a modified flag for the views.
    /// </summary>
    public class ViewModelBase : NotifyPropertyChangedBase, IViewModel
    {
        public ViewModelBase()
        {
        }

        public ViewModelBase(IMessenger messenger)
        {
            Messenger = messenger;
        }

        protected IMessenger Messenger { get; }

        public virtual string Title => string.Empty;

        public virtual bool IsModified => false;

        public virtual void Initialize(object options = null)
        {
        }
    }
}
