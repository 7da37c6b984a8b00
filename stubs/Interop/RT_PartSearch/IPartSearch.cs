// Stand-in for the host's interop interface RT_PartSearch.IPartSearch: the part search the host and other plug-ins call.
using RT_SafeInterfaceList;
using RT_SupplyChain;

namespace RT_PartSearch
{
    public interface IPartSearch
    {
        void Search(string argSearchString);
        bool EditSupplierLinksDB(string argParametersIn, out string argParametersOut);
        ISupplierPart SearchBySupplierPartNumber(string supplierName, string supplierPartNumber);
        IComponentSupplierPartsDictionary BatchGetSupplierLinksForManagedComponents(ISafeInterfaceList argSchComponents);
        IComponentManufacturerPartsDictionary BatchGetManufacturerPartsForManagedComponents(ISafeInterfaceList argSchComponents);
    }
}
