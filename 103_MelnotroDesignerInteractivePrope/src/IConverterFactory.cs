using System.Reflection;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    ///     Supplies specific to domain (e.g. BoardUnitsConverter) converter for specified property
    /// </summary>
    public interface IConverterFactory
    {
        /// <summary>
        ///     Returns an editing value converter for a domain object property.
        /// </summary>
        /// <param name="propertyInfo">An editing object instance property info to resolve the converter from.</param>
        IPresenterValueConverter GetConverterForProperty(PropertyInfo propertyInfo);

        /// <summary>
        ///     Add external value converter to collection
        /// </summary>
        /// <param name="provider">External value converter.</param>
        void AddProviderConverters(IPropertyProvider provider);
    }
}
