/*
 * Lets one CommonState stand for a group of model values that can be read and set together. A
 * subclass names the tracked properties, returns their current values, supplies a DefaultValue for
 * mixed values and writes a common value to every property. Any change to a tracked property
 * recomputes CommonState: the shared value when all values are equal, otherwise DefaultValue.
 * Setting CommonState pushes the value to every property with inUpdateMode on, so the changes it
 * causes do not trigger recomputation midway.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Melnotro.Controls.Wpf;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels.PagesAndLayers
{
    public abstract class ValuesWithCommonValueViewModelBase<TState, TModel>
        : NotifyPropertyChangedBase
    {
        private TState commonState;
        private bool   inUpdateMode;
        private bool   isInDetailMode;

        protected ValuesWithCommonValueViewModelBase(TModel model)
        {
            this.Model = model;

            // The constructor calls RefreshCommonState before a derived constructor body runs.
            // TrackedProperties, GetValues and DefaultValue must therefore work from Model alone.
            this.PropertyChanged += this.OnPropertyChanged;
            this.RefreshCommonState();
        }

        protected abstract string[ ] TrackedProperties { get; }

        private void OnPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (!this.TrackedProperties.Contains(e.PropertyName))
                return;

            if (!this.inUpdateMode)
                this.RefreshCommonState();
        }

        public Boolean IsInDetailMode
        {
            get
            {
                return this.isInDetailMode;
            }

            set
            {
                this.Set(ref isInDetailMode, value);
            }
        }

        public TState CommonState
        {
            get
            {
                return this.commonState;
            }

            set
            {
                // This calls the base overload that takes a field reference, not the expression
                // overload declared below. Because the refresh is suppressed during the push,
                // CommonState keeps the assigned value afterwards.
                base.SetAndRun(ref commonState, value, () =>
                {
                    this.inUpdateMode = true;
                    try
                    {
                        this.SetCommonValueToEveryProperty(value);
                    }
                    finally
                    {
                        this.inUpdateMode = false;
                    }
                });
            }
        }

        protected abstract TState[ ] GetValues();

        protected abstract void SetCommonValueToEveryProperty(TState value);

        protected abstract TState DefaultValue { get; }

        protected TModel Model { get; }

        /// <summary>
        /// Assigns a TModel property chosen by a member expression, with the same comparison,
        /// assignment and notification order as in PageLayerViewModel.
        /// </summary>
        protected virtual Boolean SetAndRun<TProperty>( Expression<Func<TModel, TProperty>> expression, TProperty value, Action<TProperty> action, [ CallerMemberName ] String propertyName = null )
        {
            if (Object.Equals(expression.Compile().Invoke(this.Model), value))
                return false;

            this.OnPropertyChanging(propertyName);

            String             name           = ( (MemberExpression)expression.Body ).Member.Name;
            ParameterExpression parameter      = Expression.Parameter(typeof( TModel ));
            ParameterExpression valueParameter = Expression.Parameter(typeof( TProperty ), name);

            Expression.Lambda<Action<TModel, TProperty>>(Expression.Assign(Expression.Property(parameter, name), valueParameter), new[ ] { parameter, valueParameter }).Compile().Invoke(this.Model, value);

            this.OnPropertyChanged(propertyName);

            action?.Invoke(value);

            return true;
        }

        private void RefreshCommonState()
        {
            if (this.inUpdateMode)
                return;

            TState[ ] values      = this.GetValues();
            // GetValues must return at least one element, because values[0] is read even when no
            // other element remains to compare. For example, {Full, Full, Draft} has Draft
            // differing from Full, so DefaultValue is used. {Draft} alone yields Draft.
            Boolean   allEqual    = values.Skip(1).All(x => values[ 0 ].Equals(x));
            // This bypasses the CommonState setter, so a refresh does not write the result back
            // to every property.
            this.Set(ref this.commonState, allEqual ? values[ 0 ] : this.DefaultValue, nameof(this.CommonState));
        }
    }
}
