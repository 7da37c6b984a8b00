/*
 * Renders a value of type T as text within a comparison context.
 */
namespace Melnotro.Comparison.Contracts
{
    public interface IValueConverter<T>
    {
        string ToString(T value, IComparisonContext context);
    }
}
