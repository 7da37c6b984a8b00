// Stand-in for the host's interop interface RT_SupplyChain.IComponentManufacturerPartsDictionary: manufacturer parts by component.
namespace RT_SupplyChain
{
    public interface IComponentManufacturerPartsDictionary
    {
        IManufacturerPartsCollection GetManufacturerParts(string componentUniqueId);
    }
}
