/*
 * Maps a value plus a parameter to another object for callers.
 */
namespace Melnotro.VariantManager.UI.Controls
{
    public interface IEventArgsConverter
    {
        object Convert(object value, object parameter);
    }
}
