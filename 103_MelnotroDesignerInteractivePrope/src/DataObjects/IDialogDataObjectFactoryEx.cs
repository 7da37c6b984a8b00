using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;

/// <summary>
/// A dialog data object factory that also hands view settings on to the data objects.
/// </summary>
public interface IDialogDataObjectFactoryEx : IDialogDataObjectFactory
{
    void SetSettingsToDataObject(IDataObject dataObject, Dictionary<string, string> viewSettings);
}
