/*
 * Keeps an ordered list of snap point wrappers that mirrors the snap points of one 3D component
 * body, and edits them as a group. Each public edit (Add, Delete, Average) first changes the list.
 * It then renumbers the items so each Index equals its list position, and then writes the count
 * and every point back to the body through the container. Reload resizes the list to the body's
 * count and rereads each point. Position 0 is the origin, which deletion skips. Without a wrapped
 * body, the edits do nothing and Reload clears the list.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class Pcb3DBodySnapPointsWrapper : PcbMeasurementInterfaceWrapper
{
    private readonly Pcb3DBodyDataObject container;
    private readonly List<Pcb3DBodySnapPointWrapper> items = new List<Pcb3DBodySnapPointWrapper>();

    public Pcb3DBodySnapPointsWrapper(IPCB_ComponentBody wrappedObject, Pcb3DBodyDataObject container)
        : base(wrappedObject, container)
    {
        this.container = container;
    }

    public Pcb3DBodySnapPointsWrapper(string emptyValue, Pcb3DBodyDataObject container)
        : base(emptyValue, container)
    {
        this.container = container;
    }

    public IPCB_ComponentBody WrappedObject => base.WrappedObject as IPCB_ComponentBody;

    public IReadOnlyList<Pcb3DBodySnapPointWrapper> Items => items;

    public Pcb3DBodySnapPointWrapper Add()
    {
        if (WrappedObject == null)
        {
            return null;
        }
        var result = AddWrapper();
        UpdateItemIndexes();
        InvokeDomainMethod(UpdateWrappedObjects);
        return result;
    }

    public void Delete(Pcb3DBodySnapPointWrapper wrapper)
    {
        if (WrappedObject == null)
        {
            return;
        }
        DeleteWrapper(wrapper);
        UpdateItemIndexes();
        InvokeDomainMethod(UpdateWrappedObjects);
    }

    public void Delete(IEnumerable<Pcb3DBodySnapPointWrapper> wrappers)
    {
        if (WrappedObject == null)
        {
            return;
        }
        // ToArray takes a snapshot of the input, so a caller can pass Items itself without the
        // list changing under the deletion loop.
        DeleteWrappers(wrappers.ToArray());
        UpdateItemIndexes();
        InvokeDomainMethod(UpdateWrappedObjects);
    }

    public Pcb3DBodySnapPointWrapper Average(IEnumerable<Pcb3DBodySnapPointWrapper> wrappers)
    {
        if (WrappedObject == null)
        {
            return null;
        }
        var result = AverageWrappers(wrappers.ToArray());
        UpdateItemIndexes();
        InvokeDomainMethod(UpdateWrappedObjects);
        return result;
    }

    public void Reload()
    {
        if (WrappedObject == null)
        {
            ClearItems();
            return;
        }

        int snapPointCount = WrappedObject.GetState_SnapCount();

        // Growing or trimming keeps the existing wrapper instances, so references held elsewhere
        // stay valid; trimming removes items from the end.
        while (items.Count < snapPointCount)
        {
            items.Add(new Pcb3DBodySnapPointWrapper(WrappedObject, container));
        }

        while (items.Count > snapPointCount)
        {
            items.Remove(items.Last());
        }

        // Indexes must be set before ReloadItems, because each item reads the body at its own
        // Index.
        UpdateItemIndexes();
        ReloadItems();
    }

    protected override void Dispose(bool disposing)
    {
        DisposeItems();
        base.Dispose(disposing);
    }

    private void DisposeItems()
    {
        items.ForEach((Pcb3DBodySnapPointWrapper item) => item.Dispose());
    }

    private void ReloadItems()
    {
        items.ForEach((Pcb3DBodySnapPointWrapper item) => item.Reload());
    }

    private void ClearItems()
    {
        DisposeItems();
        items.Clear();
    }

    private Pcb3DBodySnapPointWrapper AddWrapper()
    {
        var wrapper = new Pcb3DBodySnapPointWrapper(WrappedObject, container);
        items.Add(wrapper);
        return wrapper;
    }

    private void DeleteWrapper(Pcb3DBodySnapPointWrapper wrapper)
    {
        // Null and the origin are ignored, so the origin stays at position 0.
        if (wrapper != null && !wrapper.IsOrigin)
        {
            items.Remove(wrapper);
            wrapper.Dispose();
        }
    }

    private void DeleteWrappers(Pcb3DBodySnapPointWrapper[] wrappers)
    {
        foreach (var wrapper in wrappers)
        {
            DeleteWrapper(wrapper);
        }
    }

    private Pcb3DBodySnapPointWrapper AverageWrappers(Pcb3DBodySnapPointWrapper[] wrappers)
    {
        var averageWrapper = new Pcb3DBodySnapPointWrapper(WrappedObject, container);
        // The average is computed from the originals before they are deleted, and the new point
        // goes to the end of the list. Example: (10,0,0) and (21,5,0) give (15,2,0), because
        // integer division truncates. The origin can take part in the average but is not removed.
        var deltaCoordPoint = GetAverageCoordPoint(wrappers);
        averageWrapper.SetSnapPoint(deltaCoordPoint);
        DeleteWrappers(wrappers);
        items.Add(averageWrapper);
        return averageWrapper;
    }

    private TCoordPoint3D GetAverageCoordPoint(Pcb3DBodySnapPointWrapper[] wrappers)
    {
        var result = new TCoordPoint3D { x = 0, y = 0, z = 0 };
        foreach (var wrapper in wrappers)
        {
            result.x += (int)wrapper.X;
            result.y += (int)wrapper.Y;
            result.z += (int)wrapper.Z;
        }
        result.x /= wrappers.Length;
        result.y /= wrappers.Length;
        result.z /= wrappers.Length;

        return result;
    }

    private void UpdateItemIndexes()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetIndex(i);
        }
    }

    private void UpdateWrappedObjects()
    {
        // The count is set first, and then each item writes its point at its own index; the origin
        // item writes nothing.
        WrappedObject.SetState_SnapCount(items.Count);
        items.ForEach((Pcb3DBodySnapPointWrapper item) => item.UpdateWrappedObject());
    }

    public void InvokeDomainMethod(Action method)
    {
        container?.InvokeDomainMethod(method);
    }
}
