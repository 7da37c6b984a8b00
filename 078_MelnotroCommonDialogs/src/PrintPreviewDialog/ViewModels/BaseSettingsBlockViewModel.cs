using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Validation;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.ViewModels
{
    /// <summary>
    /// Represents ViewModel of <see cref="IConfigurableSectionBlock"/>.
    /// </summary>
    public abstract class BaseSettingsBlockViewModel<T> : ValidationViewModelBase, IConfigurableSectionBlockViewModel<T>
        where T : IConfigurableSectionBlock
    {
        private readonly T model;
        private readonly IPrintSettingsRepository repository;
        private readonly IPrintPreviewViewModelFactory factory;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseSettingsBlockViewModel{T}"/> class.
        /// </summary>
        protected BaseSettingsBlockViewModel(T model, IPrintSettingsRepository repository, IPrintPreviewViewModelFactory factory)
        {
            // Initialize and SubscribeMessenger are virtual and run from this constructor, so
            // overrides execute before the derived constructor body.
            this.model = model;
            this.repository = repository;
            this.factory = factory;

            Initialize();
            SubscribeMessenger();
        }

        #region IConfigurableSectionBlockViewModel
        
        public string Name => model.Name;

        public bool IsAvailable => model.IsAvailable;

        /// <inheritdoc />
        public abstract bool IsValid { get; }

        /// <summary>
        /// Gets the model of <see cref="IConfigurableSectionBlockViewModel"/>.
        /// </summary>
        public T Model => model;
        IConfigurableSectionBlock IConfigurableSectionBlockViewModel.Model => Model;

        /// <summary>
        /// Gets the print settings repository.
        /// </summary>
        protected IPrintSettingsRepository Repository => repository;

        /// <summary>
        /// Gets the view model factory.
        /// </summary>
        protected IPrintPreviewViewModelFactory Factory => factory;

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Perform invalidate of current view model data.
        /// </summary>
        public virtual void Invalidate()
        {
        }

        /// <summary>
        /// Performs subscribe for view model notifications.
        /// </summary>
        protected virtual void SubscribeMessenger()
        {
        }

        /// <summary>
        /// Performs unsubscribe for view model notifications.
        /// </summary>
        protected virtual void UnsubscribeMessenger()
        {
        }

        #endregion
        #region IDisposable support.

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Only messenger subscriptions are removed; the model, repository and factory are left
            // as they are.
            UnsubscribeMessenger();
        }

        #endregion
        #region Protected helpers.

        /// <summary>
        /// Sets value to property, and run action.
        /// </summary>
        /// <typeparam name="TProperty">Property type.</typeparam>
        /// <param name="expression">Property expression.</param>
        /// <param name="value">Value to set.</param>
        /// <param name="action">Action to run after set.</param>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual bool SetAndRun<TProperty>(
            Expression<Func<T, TProperty>> expression,
            TProperty value,
            Action<TProperty> action,
            [CallerMemberName] string propertyName = null)
        {
            // The getter is compiled on every call; values are compared with object.Equals, so an
            // equal value raises no notifications and skips the action.
            var oldValue = expression.Compile().Invoke(Model);
            if (Equals(oldValue, value))
                return false;

            // Order: Changing is raised before the write, Changed after it, and only then does the
            // action see the new value.
            OnPropertyChanging(propertyName);

            // The expression must be a direct member access such as m => m.Prop on a writable
            // property of T; any other shape makes this cast throw, and a field or read-only
            // member makes the assignment below fail.
            var propertyMemberName = ((MemberExpression) expression.Body).Member.Name;
            var modelMemberParameterExp = Expression.Parameter(typeof (T));
            var propertyMemberParameterExp = Expression.Parameter(typeof(TProperty), propertyMemberName);

            var memberAssignment = Expression.Assign(Expression.Property(
                modelMemberParameterExp, propertyMemberName), propertyMemberParameterExp);

            var lambda = Expression.Lambda<Action<T, TProperty>>(
                memberAssignment, modelMemberParameterExp, propertyMemberParameterExp);

            lambda.Compile()?.Invoke(Model, value);

            OnPropertyChanged(propertyName);

            action?.Invoke(value);
            return true;
        }

        #endregion
    }
}
