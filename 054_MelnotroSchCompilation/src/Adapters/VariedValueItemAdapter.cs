using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>The value a parameter of a part takes in one project variant.</summary>
    public class VariedValueItemAdapter : IVariedValueItem
    {
        private readonly string variantName;
        private readonly string variedValue;

        public VariedValueItemAdapter(string variantName, string variedValue)
        {
            this.variantName = variantName;
            this.variedValue = variedValue;
        }

        public string DM_VariantName() => variantName;

        public string DM_VariedValue() => variedValue;
    }
}
