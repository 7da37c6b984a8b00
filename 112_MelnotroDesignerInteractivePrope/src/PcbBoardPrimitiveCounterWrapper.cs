/*
 * Gathers statistics about a PCB board for display. These are counts of nine primitive kinds, pad
 * and via holes, strings and layers, plus derived counts of top and bottom components, unrouted
 * nets and hidden nets. CountPrimitives first resets the counts (but not Strings) to zero and
 * fills values only when a board and its primitive counter are available. It then raises change
 * notifications for the displayed properties. The nine kind counts come from the board's primitive
 * counter, and the derived counts come from walking components and nets with a board iterator.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Edp.Classes.Utils;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbBoardPrimitiveCounterWrapper : BaseExtrernalInterfaceWrapper
{
    /// <summary>
    /// Each listed kind gets a dictionary slot in Reset and is filled by CountObjects; the
    /// properties below read these slots.
    /// </summary>
    private readonly TObjectId[] targetPrimitives =
        {
            TObjectId.eArcObject,
            TObjectId.eFillObject,
            TObjectId.ePadObject,
            TObjectId.eTrackObject,
            TObjectId.eViaObject,
            TObjectId.ePolyObject,
            TObjectId.eViolationObject,
            TObjectId.eComponentObject,
            TObjectId.eNetObject
        };

    /// <summary>
    /// Reset refills all nine keys, so the indexer properties never throw for a missing key.
    /// </summary>
    private readonly Dictionary<TObjectId, int> counters = new Dictionary<TObjectId, int>();

    public PcbBoardPrimitiveCounterWrapper(object containedObject)
        : base(containedObject)
    {
        Reset();
    }

    public PcbBoardPrimitiveCounterWrapper(string emptyValue)
        : base(emptyValue)
    {
        Reset();
    }

    public int Arcs => counters[TObjectId.eArcObject];

    public int Fills => counters[TObjectId.eFillObject];

    public int Pads => counters[TObjectId.ePadObject];

    public int Vias => counters[TObjectId.eViaObject];

    public int Tracks => counters[TObjectId.eTrackObject];

    public int Polygons => counters[TObjectId.ePolyObject];

    public int DrcViolations => counters[TObjectId.eViolationObject];

    public int Components => counters[TObjectId.eComponentObject];

    public int Nets => counters[TObjectId.eNetObject];

    public int ComponentsTop { get; private set; }

    public int ComponentsBottom { get; private set; }

    public int NetsUnrouted { get; private set; }

    public int NetsHidden { get; private set; }

    public int PadViaHoles { get; private set; }

    public int Strings { get; private set; }

    public int Layers { get; private set; }

    public int LayersSignal { get; private set; }

    private IPCB_Board Board => WrappedObject as IPCB_Board;

    /// <summary>
    /// Calls GetPrimitiveCounter on each access rather than caching the result.
    /// </summary>
    private IPCB_PrimitiveCounter Counter => Board?.GetPrimitiveCounter();

    public void CountPrimitives()
    {
        Reset();
        // If either is missing, the counters and derived counts stay zero, but listeners are still
        // notified.
        if (Board != null && Counter != null)
        {
            CountObjects();
            CountHoles();
            CountStrings();
            CountLayers();
            CountCustomValues();
        }
        NotifyAllPropertiesChanged();
    }

    public Task CountPrimitivesAsync()
    {
        // Callers can await the returned task to know when counting and notifications have
        // finished.
        return Task.Factory.StartInCurrentSyncContext(CountPrimitives);
    }

    public void Reset()
    {
        ComponentsTop = 0;
        ComponentsBottom = 0;
        NetsUnrouted = 0;
        NetsHidden = 0;
        PadViaHoles = 0;
        Layers = 0;
        LayersSignal = 0;
        counters.Clear();
        foreach (var primitive in targetPrimitives)
        {
            counters.Add(primitive, 0);
        }
    }

    public void NotifyAllPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(Arcs));
        NotifyPropertyChanged(nameof(Fills));
        NotifyPropertyChanged(nameof(Pads));
        NotifyPropertyChanged(nameof(Vias));
        NotifyPropertyChanged(nameof(Strings));
        NotifyPropertyChanged(nameof(Tracks));
        NotifyPropertyChanged(nameof(Polygons));
        NotifyPropertyChanged(nameof(DrcViolations));
        NotifyPropertyChanged(nameof(Components));
        NotifyPropertyChanged(nameof(Nets));
        NotifyPropertyChanged(nameof(ComponentsTop));
        NotifyPropertyChanged(nameof(ComponentsBottom));
        NotifyPropertyChanged(nameof(NetsUnrouted));
        NotifyPropertyChanged(nameof(NetsHidden));
        NotifyPropertyChanged(nameof(PadViaHoles));
        NotifyPropertyChanged(nameof(Layers));
        NotifyPropertyChanged(nameof(LayersSignal));
    }

    private void CountObjects()
    {
        foreach (var primitive in targetPrimitives)
        {
            counters[primitive] = (int)Counter.GetObjectCount(primitive);
        }
    }

    private void CountHoles()
    {
        PadViaHoles = (int)Counter.GetHoleCount(TExtendedHoleType.eExHolePadViaHoles);
    }

    private void CountStrings()
    {
        Strings = (int)Counter.GetStringCount();
    }

    private void CountLayers()
    {
        var stackInterface = Board?.GetState_MasterStack();
        if (stackInterface == null)
        {
            return;
        }

        LayersSignal = stackInterface.Count(TLayerClassID.eLayerClassSignal);
        // Layers counts signal plus plane layers: 4 signal and 2 plane give LayersSignal 4 and
        // Layers 6. Without a master stack both stay zero.
        Layers = LayersSignal + stackInterface.Count(TLayerClassID.eLayerClassPlaneSplit);
    }

    private void CountCustomValues()
    {
        var primitives = GetPrimitives(TObjectId.eComponentObject, TObjectId.eNetObject);
        foreach (var primitive in primitives)
        {
            // The releaser is scoped to the loop body, so each primitive is released at the end of
            // its own iteration.
            using var _ = new ComObjectReleaser(primitive);

            switch (primitive.GetState_ObjectID())
            {
                case TObjectId.eComponentObject:
                    ProcessComponent(primitive);
                    break;
                case TObjectId.eNetObject:
                    ProcessNet(primitive);
                    break;
                default:
                    break;
            }
        }
    }

    private void ProcessNet(IPCB_Primitive primitive)
    {
        // Only IPCB_Net2 primitives supply real values. Any other net gives length 0 and not
        // visible, so it counts as hidden but not as unrouted. A positive Manhattan length marks a
        // net as unrouted.
        long manhatLength = (primitive as IPCB_Net2)?.GetState_ManhattanLength() ?? 0;

        if (manhatLength > 0)
        {
            NetsUnrouted++;
        }

        bool connectsIsVisible = (primitive as IPCB_Net2)?.GetState_ConnectsVisible() ?? false;

        if (!connectsIsVisible)
        {
            NetsHidden++;
        }
    }

    private void ProcessComponent(IPCB_Primitive primitive)
    {
        var layer = primitive.GetState_Layer();
        // Components on any layer other than top or bottom count toward Components but toward
        // neither side total.
        switch (layer)
        {
            case TV6_Layer.eTopLayer:
                ComponentsTop++;
                break;
            case TV6_Layer.eBottomLayer:
                ComponentsBottom++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The method is lazy: the iterator is created on the first enumeration and destroyed in
    /// finally when the loop ends or the enumerator is disposed. Callers should therefore enumerate
    /// with foreach.
    /// </summary>
    private IEnumerable<IPCB_Primitive> GetPrimitives(params TObjectId[] objectIds)
    {
        var iter = Board?.BoardIterator_Create();
        if (iter == null)
        {
            yield break;
        }
        try
        {
            iter.AddFilter_Method(TIterationMethod.eProcessAll);
            iter.AddFilter_LayerSet(null);
            // The object set restricts iteration to the requested object ids.
            iter.AddFilter_ObjectSet(new TObjectSet(objectIds));
            for (var item = iter.FirstPCBObject(); item != null; item = iter.NextPCBObject())
            {
                yield return item;
            }
        }
        finally
        {
            Board?.BoardIterator_Destroy(ref iter);
        }
    }
}
