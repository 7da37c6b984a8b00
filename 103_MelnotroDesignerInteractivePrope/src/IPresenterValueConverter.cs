namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    ///     Supplies domain specified converter for private editing objects which contains copy of domain values.
    /// </summary>
    public interface IPresenterValueConverter
    {
        /// <summary>
        ///     Converts original value in a domain presentation format
        /// </summary>
        object Convert(object value, object parameter);

        /// <summary>
        ///     Converts from a domain presentation format into original value
        /// </summary>
        object ConvertBack(object value, object parameter);
    }
}
