/*
 * Adds the same accept and cancel dialog commands to the list-based view models, with one variant
 * without a filter and one with a filter. Because these classes derive from the items base, their
 * default dialog result is the whole Items collection. Both commands are cached RelayCommands
 * whose default action sends a Close DialogMessage naming this view model. Overrides of the apply,
 * cancel and can-apply methods are where subclasses record a result or gate the accept button.
 */
using System.Windows.Input;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.SystemDesign.Common.Infrastructure.Models;
using Melnotro.Designer.SystemDesign.UI.Messages;

using AutoMapper;

using Infrastructure.Messaging.Implementation;

namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public abstract class DialogItemsViewModel<TEntity> : BaseItemsViewModel<TEntity>, IDialogViewModel
        where TEntity : ObservableObject
    {
        public virtual string AcceptButtonContent { get; }
        public virtual string CancelButtonContent { get; }

        ICommand cancelChangesCommand;
        ICommand applyChangesCommand;

        /// <summary>
        /// Created lazily once per instance; a binding reading this property repeatedly gets one
        /// shared command.
        /// </summary>
        public virtual ICommand AcceptCommand => applyChangesCommand ?? (applyChangesCommand = new RelayCommand<object>(ApplyChanges, CanApplyChanges));

        /// <summary>
        /// Sends only the close request. A subclass that needs a result must store it before
        /// calling this, as SplitEntriesViewModel does.
        /// </summary>
        protected virtual void ApplyChanges(object args)
        {
            Messenger.Send(new DialogMessage(this, DialogMessageType.Close));
        }

        /// <summary>
        /// Returns true unconditionally. SplitEntriesViewModel combines it with its own selection
        /// check.
        /// </summary>
        protected virtual bool CanApplyChanges(object args)
        {
            return true;
        }

        public virtual ICommand CancelCommand => cancelChangesCommand ?? (cancelChangesCommand = new RelayCommand<object>(CancelChanges, CanCancelChanges));

        /// <summary>
        /// Sends the same Close message as accepting, so the view closes the same way in both
        /// cases.
        /// </summary>
        protected virtual void CancelChanges(object args)
        {
            Messenger.Send(new DialogMessage(this, DialogMessageType.Close));
        }

        protected virtual bool CanCancelChanges(object args)
        {
            return true;
        }
    }

    /// <summary>
    /// Repeats the list-dialog commands for the filter-bearing items base.
    /// </summary>
    public abstract class DialogItemsViewModel<TEntity, TFilter> : BaseItemsViewModel<TEntity, TFilter>, IDialogViewModel
        where TEntity : ObservableObject
        where TFilter : ObservableObject
    {
        public virtual string AcceptButtonContent { get; }
        public virtual string CancelButtonContent { get; }

        ICommand cancelChangesCommand;
        ICommand applyChangesCommand;

        public virtual ICommand AcceptCommand => applyChangesCommand ?? (applyChangesCommand = new RelayCommand<object>(ApplyChanges, CanApplyChanges));

        protected virtual void ApplyChanges(object args)
        {
            Messenger.Send(new DialogMessage(this, DialogMessageType.Close));
        }

        protected virtual bool CanApplyChanges(object args)
        {
            return true;
        }

        public virtual ICommand CancelCommand => cancelChangesCommand ?? (cancelChangesCommand = new RelayCommand<object>(CancelChanges, CanCancelChanges));

        protected virtual void CancelChanges(object args)
        {
            Messenger.Send(new DialogMessage(this, DialogMessageType.Close));
        }

        protected virtual bool CanCancelChanges(object args)
        {
            return true;
        }
    }

}
