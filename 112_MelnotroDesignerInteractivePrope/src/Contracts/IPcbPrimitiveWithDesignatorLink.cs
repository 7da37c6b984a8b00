/*
 * Links a primitive to its designator with settable text and visibility and a get-only
 * DesignatorReadOnly flag. It also carries the same document and special-string calls that
 * INamedObject declares.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPcbPrimitiveWithDesignatorLink : IPcbPrimitiveWithParameters, IPcbPrimitiveDataObject, IDataObject
{
    string DesignatorText { get; set; }

    bool ShowDesignator { get; set; }

    bool DesignatorReadOnly { get; }

    object GetObjectDocument();

    void SetSpecialStringForSelectedObject(string value, object attribute, object[] documents);

}
