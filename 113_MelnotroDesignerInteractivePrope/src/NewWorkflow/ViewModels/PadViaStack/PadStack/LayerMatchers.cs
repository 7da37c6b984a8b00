/*
 * Two ILayerMatcher implementations map a pad to a layer. TopBottomLayerMatcher looks the pad up
 * in sets built from the top and bottom SMD pad lists and throws when neither set holds it.
 * OneLayerMatcher returns its single layer for any pad. Each also reports a default layer, which
 * is the top layer for the two-layer matcher.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Basic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack;

internal class TopBottomLayerMatcher : ILayerMatcher
{
    private readonly TV7_Layer topLayer;
    private readonly TV7_Layer bottomLayer;
    private readonly HashSet<PcbPadDataObject> padsSmdTop;
    private readonly HashSet<PcbPadDataObject> padsSmdBottom;

    public TopBottomLayerMatcher(List<PcbPadDataObject> padsSmdTop, TV7_Layer topLayer, List<PcbPadDataObject> padsSmdBottom, TV7_Layer bottomLayer)
    {
        this.topLayer = topLayer;
        this.bottomLayer = bottomLayer;
        // The lists are copied into sets, so later changes to the caller's lists do not affect
        // matching.
        this.padsSmdTop = new HashSet<PcbPadDataObject>(padsSmdTop);
        this.padsSmdBottom = new HashSet<PcbPadDataObject>(padsSmdBottom);
    }

    public TV7_Layer GetLayerForPad(PcbPadDataObject pad)
    {
        // Top is checked first, so a pad that appears in both lists resolves to the top layer.
        if (padsSmdTop.Contains(pad))
        {
            return topLayer;
        }

        if (padsSmdBottom.Contains(pad))
        {
            return bottomLayer;
        }

        throw new InvalidOperationException("no matching layer found");
    }

    public TV7_Layer GetDefaultLayer()
    {
        return topLayer;
    }
}

internal class OneLayerMatcher : ILayerMatcher
{
    private readonly TV7_Layer layer;

    public OneLayerMatcher(TV7_Layer layer)
    {
        this.layer = layer;
    }

    public TV7_Layer GetLayerForPad(PcbPadDataObject pad)
    {
        return layer;
    }

    public TV7_Layer GetDefaultLayer()
    {
        return layer;
    }
}
