/*
 * Pushes a defined or undefined state through groups of PCB layer wrappers kept in a notifying
 * wrapper list. Setting a value hands it to each non-null wrapper in every group. Clearing matches
 * layers across groups by an association rule, which defaults to equal layer ids, and resets each
 * matched set together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
public class PcbLayerWrapperCollection<T> : WrapperList<T>, IWrapperDefinedValue
    where T : IPcbLayerWrapper
{
    public PcbLayerWrapperCollection()
    {
    }

    public PcbLayerWrapperCollection(Action externalNotify) : base(externalNotify)
    {
    }

    public bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers)
    {
        return SetDefinedValue(definedValue, wrappers, null);
    }

    public bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers, Func<IPcbLayerWrapper, IPcbLayerWrapper, bool> layersAssociationRule)
    {
        if (layersAssociationRule == null)
        {
            layersAssociationRule = (l0, l1) => l0.LayerId == l1.LayerId;
        }
    
        // Only elements that are themselves sequences of layer wrappers take part; OfType drops
        // every other object.
        var associatedStacked = wrappers.OfType<IEnumerable<IPcbLayerWrapper>>().ToList();
        if (!definedValue.HasValue)
        {
            bool res = true;
            // The group with the most layers drives the reset. For groups of 3 and 5 layers, the
            // 5-layer group is picked, and each of its layers is cleared along with every layer in
            // any group that the rule pairs with it.
            var layersToReset = associatedStacked.OrderByDescending(l => l.Count()).FirstOrDefault();
            if (layersToReset != null)
            {
                foreach (var pcbLayer in layersToReset)
                {
                    var layersToSet = associatedStacked.SelectMany(l => l.Where(ll => layersAssociationRule(pcbLayer, ll)));
                    // res stays true only if every per-layer reset returns true.
                    res &= pcbLayer.SetDefinedValue(null, layersToSet);
                }
                return res;
            }
        }
        else
        {
            foreach (var group in associatedStacked)
            {
                foreach (IWrapperDefinedValue wrapper in group)
                    wrapper?.SetDefinedValue(definedValue, associatedStacked);            
            }
            // Returns the requested value itself; the wrappers' own results are ignored.
            return definedValue.Value;
        }
        // Reached only when clearing with no qualifying groups.
        return true;
    }
}
}
