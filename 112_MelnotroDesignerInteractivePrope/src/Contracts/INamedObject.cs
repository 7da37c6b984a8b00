/*
 * Gives a data object a settable name and access to its document object. It also has a call that
 * sets a special string for the selected object across the given documents.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface INamedObject : IDataObject
{
    public string Name { get; set; }

    object GetObjectDocument();

    void SetSpecialStringForSelectedObject(string value, object attribute, object[] documents);
}
