/*
 * Builds a view model property from a display caption, reflected property info and the property's
 * PropertyAttribute.
 */
using System.Reflection;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    ///     Manages view model properties
    /// </summary>
    public interface IFactoryPropertyViewModel
    {
        IViewModelProperty CreateViewModelProperty( string caption, PropertyInfo propertyInfo, PropertyAttribute propertyAttribute );
    }
}
