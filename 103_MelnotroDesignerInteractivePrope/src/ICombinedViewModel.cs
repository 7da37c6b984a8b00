using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    ///     IViewModel that can be combined to allow many IViewModel objects to be edited at the same time
    /// </summary>
    public interface ICombinedViewModel
    {
        IEnumerable<IViewModel> GetChildModelsWithProperty(string propName);
        /// <summary>
        /// Check whether the children's value is defined before reading it with the next method.
        /// </summary>
        bool GetChildModelsPropertyValueDefined(string propName);
        object GetChildModelsPropertyValue(string propName);
        string ModelId { get; }
    }
}
