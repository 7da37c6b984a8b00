/*
 * Builds the copy of a compiled document used for an engineering change order. Each pin is
 * replaced by one copy per pad that the footprint pin map (model type PCBLIB) gives it. The same
 * copies go into both the components and the nets, so a pin in both lists stays the same object.
 * Nets are rebuilt with their other items kept as they are. The document copy is made to match the
 * document's concrete type.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Compilation.Adapters.ECOCopies;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    /// <summary>
    /// Makes the copy of a compiled document that an engineering change order compares with the
    /// board: every pin stands as the footprint pads its part's pin map gives it (a pin mapped to
    /// two pads gives two pins), in the components and in the nets.
    /// </summary>
    public static class ECOCopyUtils
    {
        private const string FootprintModelType = "PCBLIB";

        public static IDocument CreateDocumentForECO(this DocumentBaseAdapter document)
        {
            var pinCopies = new Dictionary<NetItemPinAdapter, IReadOnlyList<NetItemPinAdapter>>();

            // Copies are memoised per pin, so a pin met first in a component and again in a net
            // gets the same copy objects, each with a fresh id. A pin mapped to pads 1 and 2
            // becomes two copies. A pin mapped to no pad becomes none and drops out of both lists.
            IReadOnlyList<NetItemPinAdapter> CopyPin(NetItemPinAdapter pin)
            {
                if (!pinCopies.TryGetValue(pin, out var copies))
                {
                    copies = pin.GetMappedPinDesignators(FootprintModelType)
                        .Select(padDesignator => (NetItemPinAdapter)new NetItemPinAdapterECOCopy(Layer3Id.Create(), pin, padDesignator))
                        .ToList();
                    pinCopies.Add(pin, copies);
                }

                return copies;
            }

            var components = new List<ComponentAdapter>();
            for (int i = 0; i < document.DM_ComponentCount(); i++)
            {
                // Components that are not ComponentAdapter are left out of the copy.
                if (document.DM_Components(i) is ComponentAdapter component)
                {
                    components.Add(new ComponentAdapterECOCopy(Layer3Id.Create(), component, component.Pins.SelectMany(CopyPin).ToList()));
                }
            }

            var nets = new List<NetAdapter>();
            for (int i = 0; i < document.DM_NetCount(); i++)
            {
                if (document.DM_Nets(i) is NetAdapter net)
                {
                    var items = new IDMObjectsList();
                    for (int j = 0; j < net.DM_AllNetItemCount(); j++)
                    {
                        var item = net.DM_AllNetItems(j);
                        // Items that are neither pins nor BaseAdapter are not added to the new
                        // list.
                        if (item is NetItemPinAdapter pin)
                        {
                            CopyPin(pin).ToList().ForEach(items.Add);
                        }
                        else if (item is BaseAdapter adapter)
                        {
                            items.Add(adapter);
                        }
                    }

                    nets.Add(CopyNet(net, items));
                }
            }

            // Any other document type is returned itself, uncopied.
            switch (document)
            {
                case DocumentPhysicalAdapter physical:
                    return new DocumentPhysicalAdapterECOCopy(Layer3Id.Create(), physical, nets, components);
                case DocumentLogicalAdapter logical:
                    return new DocumentLogicalAdapterECOCopy(Layer3Id.Create(), logical, nets, components);
                case DocumentFlattenedAdapter flattened:
                    return new DocumentFlattenedAdapterECOCopy(Layer3Id.Create(), flattened, nets, components);
                default:
                    return document;
            }
        }

        private static NetAdapter CopyNet(NetAdapter net, IDMObjectsList items)
        {
            // Cases are tried top to bottom. A net matching none of the three special types
            // becomes a plain NetAdapterECOCopy.
            switch (net)
            {
                case HarnessNetAdapter harnessNet:
                    return new HarnessNetAdapterECOCopy(Layer3Id.Create(), harnessNet, items);
                case WideNetAdapter wideNet:
                    return new WideNetAdapterECOCopy(Layer3Id.Create(), wideNet, items);
                case SubNetAdapter subNet:
                    return new SubNetAdapterECOCopy(Layer3Id.Create(), subNet, items);
                default:
                    return new NetAdapterECOCopy(Layer3Id.Create(), net, items);
            }
        }
    }
}
