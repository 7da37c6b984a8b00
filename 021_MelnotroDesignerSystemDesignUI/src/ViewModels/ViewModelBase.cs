using System;

using Melnotro.Designer.SystemDesign.Common.Infrastructure.Models;

using Infrastructure.Messaging.Implementation;
using Infrastructure.Messaging.Interfaces;

namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public class ViewModelBase : ObservableObject, IViewModel
    {
        private IMessenger messenger;

        public ViewModelBase() : this(null)
        {
        }

        public ViewModelBase(IMessenger messenger)
        {
            Messenger = messenger;
        }

        public virtual string Title { get; set; }

        /// <summary>
        /// Only derived classes can set this. PrimitiveDefaultPropertyViewModel sets it on writes
        /// and clears it on cancel.
        /// </summary>
        public virtual bool IsModified { get; protected set; }

        protected IMessenger Messenger
        {
            get
            {
                // When no messenger is supplied, which includes the parameterless constructor,
                // Messenger.Default is used. It is read again on each access rather than stored.
                return messenger ?? global::Infrastructure.Messaging.Implementation.Messenger.Default;
            }
            set
            {
                messenger = value;
            }
        }

        public virtual void Initialize(object options)
        {
        }

        public virtual Type ExpectedType => typeof(object);

        /// <summary>
        /// Returns null by default. The item, list and dialog subclasses override it to return
        /// their own result.
        /// </summary>
        public virtual object GetResult()
        {
            return null;
        }
    }
}
