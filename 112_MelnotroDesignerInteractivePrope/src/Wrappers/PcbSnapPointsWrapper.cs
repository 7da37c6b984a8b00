namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

using System;
using System.Collections.Generic;
using System.Linq;

using Contracts;

using RT_PCB;

/// <summary>
/// PCB wrapper over the snap points of a region.
/// </summary>
public class PcbSnapPointsWrapper : PcbMeasurementInterfaceWrapper
{
    private readonly PcbRegionDataObject container;
    private readonly List<PcbSnapPointWrapper> items = new();

    /// <summary>
    ///   <para>Initializes a new instance of the <see cref="PcbSnapPointsWrapper" /> class.</para>
    /// </summary>
    /// <param name="wrappedObject">The wrapped object.</param>
    /// <param name="container">The container.</param>
    public PcbSnapPointsWrapper(IPCB_Region2 wrappedObject, PcbRegionDataObject container)
        : base(wrappedObject, container) =>
        this.container = container;

    /// <summary>
    /// Initializes a new instance of the <see cref="PcbSnapPointsWrapper"/> class.
    /// </summary>
    /// <param name="emptyValue">The empty value.</param>
    /// <param name="container">The container.</param>
    public PcbSnapPointsWrapper(string emptyValue, PcbRegionDataObject container)
        : base(emptyValue, container) =>
        this.container = container;

    /// <summary>
    /// Wrapped object
    /// </summary>
    /// <value>
    /// The wrapped object.
    /// </value>
    public IPCB_Region2 WrappedObject => base.WrappedObject as IPCB_Region2;

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <value>
    /// The items.
    /// </value>
    public IReadOnlyList<PcbSnapPointWrapper> Items => this.items;

    /// <summary>
    /// Adds this instance.
    /// </summary>
    public PcbSnapPointWrapper Add() {
        // An empty-value instance has no region, so every edit does nothing.
        if (this.WrappedObject == null) {
            return null;
        }

        var snapPoint = this.AddWrapper();
        this.UpdateItemIndexes();
        this.InvokeDomainMethod(this.UpdateWrappedObjects);
        return snapPoint;
    }

    /// <summary>
    /// Deletes the specified wrapper.
    /// </summary>
    /// <param name="wrapper">The wrapper.</param>
    public void Delete(PcbSnapPointWrapper wrapper) {
        if (this.WrappedObject == null) {
            return;
        }

        this.DeleteWrapper(wrapper);
        this.UpdateItemIndexes();
        this.InvokeDomainMethod(this.UpdateWrappedObjects);
    }

    /// <summary>
    /// Deletes the specified wrappers.
    /// </summary>
    /// <param name="wrappers">The wrappers.</param>
    public void Delete(IEnumerable<PcbSnapPointWrapper> wrappers) {
        if (this.WrappedObject == null) {
            return;
        }

        this.DeleteWrappers(wrappers.ToArray());
        this.UpdateItemIndexes();
        this.InvokeDomainMethod(this.UpdateWrappedObjects);
    }

    /// <summary>
    /// Replaces the specified points with a single point at their average position.
    /// </summary>
    /// <param name="wrappers">The wrappers.</param>
    public PcbSnapPointWrapper Average(IEnumerable<PcbSnapPointWrapper> wrappers) {
        if (this.WrappedObject == null) {
            return null;
        }

        var resultSnapPoint = this.AverageWrappers(wrappers.ToArray());
        this.UpdateItemIndexes();
        this.InvokeDomainMethod(this.UpdateWrappedObjects);
        return resultSnapPoint;
    }

    /// <summary>
    /// Reloads this instance.
    /// </summary>
    public void Reload() {
        if (this.WrappedObject == null) {
            // Without a region, all items are disposed and removed.
            this.ClearItems();
            return;
        }

        // The item list is resized to the region's snap count by adding or dropping from the end,
        // then each item is reloaded. Dropped items are not disposed.
        var snapCount = this.WrappedObject.GetState_SnapCount();

        while (this.items.Count < snapCount) {
            this.items.Add(new PcbSnapPointWrapper(this.WrappedObject, this.container));
        }

        while (this.items.Count > snapCount) {
            this.items.Remove(this.items.Last());
        }

        this.UpdateItemIndexes();
        this.ReloadItems();
    }

    /// <summary>
    /// Items are disposed before the base so they release while the container still exists.
    /// </summary>
    protected override void Dispose(bool disposing) {
        this.DisposeItems();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Disposes the items.
    /// </summary>
    private void DisposeItems() => this.items.ForEach(item => { item.Dispose(); });

    /// <summary>
    /// Reloads the items.
    /// </summary>
    private void ReloadItems() => this.items.ForEach(item => { item.Reload(); });

    /// <summary>
    /// Cleans the items.
    /// </summary>
    private void ClearItems() {
        this.DisposeItems();
        this.items.Clear();
    }

    private PcbSnapPointWrapper AddWrapper() {
        var newItem = new PcbSnapPointWrapper(this.WrappedObject, this.container);
        newItem.AddSnapPoint();
        this.items.Add(newItem);
        return newItem;
    }

    private void DeleteWrapper(PcbSnapPointWrapper wrapper) {
        if (wrapper != null) {
            // The point is removed from the region before the wrapper is dropped and disposed.
            wrapper.DeleteSnapPoint();
            this.items.Remove(wrapper);
            wrapper.Dispose();
        }
    }

    private void DeleteWrappers(PcbSnapPointWrapper[] wrappers) {
        // Deletes from the highest index down, so removing one point does not shift the indexes of
        // the points still to be deleted.
        Array.Sort(wrappers, (a, b) => b.Index.CompareTo(a.Index));
        foreach (var item in wrappers) {
            this.DeleteWrapper(item);
        }
    }

    private PcbSnapPointWrapper AverageWrappers(PcbSnapPointWrapper[] wrappers) {
        var newItem = this.AddWrapper();
        // The average is taken before deleting the sources, since their coordinates are gone
        // afterwards. The new point is appended at the end.
        newItem.SetSnapPoint(this.GetAverageCoordPoint(wrappers));
        this.DeleteWrappers(wrappers);
        return newItem;
    }

    /// <summary>
    /// Integer mean, truncated toward zero. For example, x values 1, 2 and 4 give 7 / 3 = 2. An
    /// empty array divides by zero. Large sums can overflow int.
    /// </summary>
    private TCoordPoint GetAverageCoordPoint(PcbSnapPointWrapper[] wrappers) {
        TCoordPoint averageCoordPoint = new TCoordPoint { x = 0, y = 0 };
        foreach (var item in wrappers) {
            averageCoordPoint.x += (int)item.X;
            averageCoordPoint.y += (int)item.Y;
        }

        // The shown coordinates are averaged, so the mean is translated back to the region's frame.
        averageCoordPoint.x = this.container.TranslateXCoordForSet(averageCoordPoint.x / wrappers.Length);
        averageCoordPoint.y = this.container.TranslateYCoordForSet(averageCoordPoint.y / wrappers.Length);
        return averageCoordPoint;
    }

    /// <summary>
    /// Updates the item indexes. In case of deleting.
    /// </summary>
    private void UpdateItemIndexes() {
        for (var i = 0; i < this.items.Count; i++) {
            this.items[i].SetIndex(i);
        }
    }

    /// <summary>
    /// Updates the wrapped objects. In case of deleting.
    /// </summary>
    private void UpdateWrappedObjects() => this.items.ForEach(item => { item.UpdateWrappedObject(); });

    public void InvokeDomainMethod(Action method) => this.container?.InvokeDomainMethod(method);
}
