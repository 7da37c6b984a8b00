/*
 * Turns the single-item view models into dialogs by adding accept and cancel commands plus button
 * captions. Both commands are RelayCommands that are created once and then cached. By default,
 * executing either one sends a Close DialogMessage through Messenger, with this view model as its
 * source. Subclasses override ApplyChanges or CancelChanges to record a result before calling
 * base, and override CanApplyChanges to enable or disable accepting. The caption properties only
 * have getters, so they stay null unless a subclass overrides them.
 */
using System.Windows.Input;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.SystemDesign.Common.Infrastructure.Models;
using Melnotro.Designer.SystemDesign.UI.Messages;

using AutoMapper;

using Infrastructure.Messaging.Implementation;
using Melnotro.Designer.SystemDesign.UI.Models;

namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public abstract class DialogItemViewModel<TEntity> : BaseItemViewModel<TEntity>, IDialogViewModel
        where TEntity : ObservableObject
    {
        public virtual string AcceptButtonContent { get; }
        public virtual string CancelButtonContent { get; }

        ICommand cancelChangesCommand;
        ICommand applyChangesCommand;

        /// <summary>
        /// The command is built on first read and the same instance is returned afterwards. Its
        /// execute and can-execute delegates go to the virtual methods, so overrides take effect.
        /// </summary>
        public virtual ICommand AcceptCommand => applyChangesCommand ?? (applyChangesCommand = new RelayCommand<object>(ApplyChanges, CanApplyChanges));

        /// <summary>
        /// Overrides in this document set their result first and call base last, so the value is in
        /// place by the time Close is sent.
        /// </summary>
        protected virtual void ApplyChanges(object args)
        {
            Messenger.Send(new DialogMessage(this, DialogMessageType.Close));
        }

        /// <summary>
        /// Always returns true here, so accepting stays available unless a subclass narrows it.
        /// </summary>
        protected virtual bool CanApplyChanges(object args)
        {
            return true;
        }

        public virtual ICommand CancelCommand => cancelChangesCommand ?? (cancelChangesCommand = new RelayCommand<object>(CancelChanges, CanCancelChanges));

        /// <summary>
        /// By default, cancel does exactly what accept does; any difference between them comes only
        /// from overrides.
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
    /// Provides the same accept and cancel commands for the base that carries Filter.
    /// </summary>
    public abstract class DialogItemViewModel<TEntity, TFilter> : BaseItemViewModel<TEntity, TFilter>, IDialogViewModel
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
