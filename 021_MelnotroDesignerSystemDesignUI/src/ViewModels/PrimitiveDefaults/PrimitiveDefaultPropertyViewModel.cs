/*
 * Exposes one property of a model object as a labelled, grouped value that can be edited. The
 * value is read and written through delegates compiled from a member-access lambda. A write to
 * Value goes straight into the model and sets IsModified. BeginEdit snapshots the current value,
 * and CancelEdit writes that snapshot back and clears IsModified.
 */
namespace Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;

    public abstract class PrimitiveDefaultPropertyViewModel<TProperty, TSource> : ViewModelBase, IEditableObject
    {
        protected TSource DataModel { get; }

        private Func<TSource, TProperty> getter;
        private Action<TSource, TProperty> setter;

        private void InitGetterAndSetter(Expression<Func<TSource, TProperty>> expression)
        {
            getter = expression.Compile();
            // The lambda body has to be a plain member access such as m => m.Fill. Any other shape
            // fails this cast with InvalidCastException.
            var memberExpression = (MemberExpression)expression.Body;
            var value = Expression.Parameter(typeof(TProperty), "value");

            // This builds (m, value) => m.Member = value, reusing the lambda's own parameter. It
            // fails if the member cannot be assigned.
            var assignment = Expression.Assign(memberExpression, value);
            var lambda = Expression.Lambda<Action<TSource, TProperty>>(assignment, expression.Parameters[0], value);
            setter = lambda.Compile();
        }

        protected PrimitiveDefaultPropertyViewModel(string label, string group, TSource dataModel, Expression<Func<TSource, TProperty>> expression)
        {
            Label = label;
            Group = group;
            DataModel = dataModel;

            InitGetterAndSetter(expression);
        }

        public string Label { get; }

        public string Group { get; }

        public TProperty Value
        {
            get
            {
                return getter(DataModel);
            }
            set
            {
                // The skip only applies when the current value is non-null. For example, assigning
                // null while the model already holds null still sets IsModified and raises the
                // notification.
                if (Value != null)
                {
                    if (Value.Equals(value))
                    {
                        return;
                    }
                }

                IsModified = true;

                setter(DataModel, value);
                OnPropertyChanged(nameof(this.Value));
            }
        }

        public void BeginEdit()
        {
            // The snapshot is taken from the model, so it reflects any writes made before
            // BeginEdit.
            oldValue = getter(DataModel);
        }

        public void EndEdit()
        {
            // Value writes go straight to the model, so there is nothing left to commit.
        }

        public void CancelEdit()
        {
            // If BeginEdit was never called, this writes default(TProperty) into the model.
            setter(DataModel, oldValue);
            IsModified = false;
        }

        TProperty oldValue;
    }
}
