/*
 * Defines a contract that supplies an IValueConverter for any requested type T.
 */
namespace Melnotro.Comparison.Contracts
{
    public interface IValueConvertersProvider
    {
        IValueConverter<T> GetConverter<T>();
    }
}
