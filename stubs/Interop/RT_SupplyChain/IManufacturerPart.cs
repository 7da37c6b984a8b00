// Stand-in for the host's interop interface RT_SupplyChain.IManufacturerPart.
namespace RT_SupplyChain
{
    public interface IManufacturerPart
    {
        string GetManufacturerName();
        string GetManufacturerPartNumber();
    }
}
