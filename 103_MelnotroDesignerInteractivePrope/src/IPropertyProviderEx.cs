using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// A property provider that also takes view settings into the data objects it made.
    /// </summary>
    public interface IPropertyProviderEx : IPropertyProvider
    {
        void SetSettingsToDataObject(IDataObject dataObject, Dictionary<string, string> viewSettings);
    }
}
