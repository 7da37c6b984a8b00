/*
 * Reads and writes a mapped cell's value; SetValue takes a notifyValueChanged flag, true by
 * default.
 */
namespace Melnotro.VariantManager.UI.Controls.Grids
{
    public interface IMappedValueDataProvider
    {
        object GetValue(MappedValue cellData);
        void SetValue(MappedValue cellData, object value, bool notifyValueChanged = true);
    }
}
