// Stand-in for the host's interop interface RT_SupplyChain.IManufacturerPartsCollection.
namespace RT_SupplyChain
{
    public interface IManufacturerPartsCollection
    {
        int GetCount();
        IManufacturerPart GetManufacturerPart(int index);
    }
}
