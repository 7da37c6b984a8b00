/*
 * SmartNumericValue passes in its expression and stored value; if the result is null or the call
 * throws, the stored value is kept.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
	public interface IPostprocessValueConverter
	{
		object Convert(object value, object parameter);
	}
}
