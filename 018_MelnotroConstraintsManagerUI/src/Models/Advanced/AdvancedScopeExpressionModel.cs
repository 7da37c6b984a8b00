using System.ComponentModel;
using System.Runtime.CompilerServices;
using Melnotro.ConstraintsManager.Abstractions;
using Melnotro.ConstraintsManager.Implementation.Scopes;

namespace Melnotro.ConstraintsManager.UI.Models.Advanced
{
    /// <summary>
    /// A scope of the advanced rules as the scopes editor shows it. Name and expression are edited
    /// here and differ from the scope data until the editor's changes are committed.
    /// </summary>
    public class AdvancedScopeExpressionModel : INotifyPropertyChanged
    {
        private string name;
        private string expression;

        /// <summary>
        /// Edits stay in the model until the editor's caller commits them through the document's
        /// editing service, so the service is not used here.
        /// </summary>
        public AdvancedScopeExpressionModel(ExpressionScopeData data, IEditingService editingService)
        {
            Data = data;
            name = data.Name;
            expression = data.Expression;
        }

        public ExpressionScopeData Data { get; }

        public string Name
        {
            get => name;
            set => Set(ref name, value);
        }

        public string Expression
        {
            get => expression;
            set => Set(ref expression, value);
        }

        public bool IsNamedExpression => Data.IsNamedExpression;

        public bool IsDefault => Data.IsDefault;

        /// <summary>The expression refers to the other scope's object, so it can't be a rule's first scope.</summary>
        public bool IsContextDependent => Data.IsContextDependent;

        /// <summary>
        /// True while the name or the expression differs from the scope data.
        /// </summary>
        public bool IsDirty => name != Data.Name || expression != Data.Expression;

        public event PropertyChangedEventHandler PropertyChanged;

        private void Set(ref string field, string value, [CallerMemberName] string propertyName = null)
        {
            if (field == value)
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
