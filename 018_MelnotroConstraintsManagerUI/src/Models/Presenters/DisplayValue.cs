using Melnotro.ConstraintsManager.UI.Models.Rules;

namespace Melnotro.ConstraintsManager.UI.Models.Presenters
{
    /// <summary>A cell value that only shows its rule's value, such as the value a linked constraint set gives; it takes no paste.</summary>
    public class DisplayValue : IDisplayValue
    {
        public DisplayValue(BaseRule rule, string value)
        {
            Rule = rule;
            Value = value;
        }

        public BaseRule Rule { get; }

        public string Value { get; }

        public bool IsEmpty => string.IsNullOrEmpty(Value);

        public override string ToString() => Value;
    }
}
