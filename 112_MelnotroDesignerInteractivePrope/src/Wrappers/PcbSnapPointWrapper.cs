/*
 * Edits one snap point of a PCB region through a cached copy of its coordinates. The copy is
 * filled either by SetSnapPoint or by Reload, which reads the point at Index from the region. X
 * and Y translate the copy for display and back. Each setter writes the whole point to the region
 * at Index through the container's domain-method call, then raises change notices. AddSnapPoint
 * appends the cached point, while DeleteSnapPoint, Reload and UpdateWrappedObject act on the point
 * at Index, so SetIndex must run before them.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using PCB;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Edp.Classes.Utils;
using Basic;
using RT_PCB;

#nullable disable
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;

public class PcbSnapPointWrapper : PcbMeasurementInterfaceWrapper, INotifyObject
{
    private readonly PcbRegionDataObject container;

    /// <summary>
    /// Local copy in raw coordinates; it changes the region only when UpdateWrappedObject or
    /// AddSnapPoint pushes it.
    /// </summary>
    private TCoordPoint snapPoint;

    private IWrapperCoordinateTranslator CoordTranslator => PcbDataObject as IWrapperCoordinateTranslator;

    public new IPCB_Region2 WrappedObject => base.WrappedObject as IPCB_Region2;

    public int Index { get; private set; }

    public SmartNumericValue<int> X
    {
        get
        {
            return this.CoordTranslator.TranslateXCoordForGet(this.snapPoint.x);
        }
        set
        {
            // A calculated entry such as "+10" is resolved against the translated value shown to
            // the user, not the current raw coordinate.
            if (value.IsCalculated)
                value.SetNumericParam(this.X.Compute());
            this.snapPoint.x = this.CoordTranslator.TranslateXCoordForSet((int)value.Compute());
            // The write goes through the container; with no container, the new value stays only in
            // the local copy.
            this.InvokeDomainMethod(new Action(this.UpdateWrappedObject));
            this.NotifyPropertyChanged("X");
            this.NotifyPropertyChanged("MeasurementSystem");
        }
    }

    public SmartNumericValue<int> Y
    {
        get
        {
            return this.CoordTranslator.TranslateYCoordForGet(this.snapPoint.y);
        }
        set
        {
            if (value.IsCalculated)
                value.SetNumericParam(this.Y.Compute());
            this.snapPoint.y = this.CoordTranslator.TranslateYCoordForSet((int)value.Compute());
            this.InvokeDomainMethod(new Action(this.UpdateWrappedObject));
            this.NotifyPropertyChanged("Y");
            this.NotifyPropertyChanged("MeasurementSystem");
        }
    }

    public PcbSnapPointWrapper(IPCB_Region2 wrappedObject, PcbRegionDataObject container)
      : base((object)wrappedObject, (IMeasurementSystemProvider)container)
    {
        this.container = container;
    }

    public void AddSnapPoint()
    {
        this.WrappedObject?.AddSnapPoint(this.snapPoint);
    }

    public void DeleteSnapPoint()
    {
        this.WrappedObject?.DeleteSnapPoint(this.Index);
    }

    public void SetIndex(int value) => this.Index = value;

    public void SetSnapPoint(TCoordPoint value) => this.snapPoint = value;

    public void Reload()
    {
        IPCB_Region2 region = this.WrappedObject;
        // Without a region, the copy resets to the origin instead of keeping the old point.
        this.snapPoint = region == null ? new TCoordPoint { x = 0, y = 0 } : region.GetState_SnapPoint(this.Index);
    }

    public void UpdateWrappedObject()
    {
        this.WrappedObject?.SetState_SnapPoint(this.Index, this.snapPoint);
    }

    /// <summary>
    /// Equality and hashing both go by reference, so two wrappers with the same index and point
    /// stay distinct in sets and dictionaries.
    /// </summary>
    public override bool Equals(object obj) => (object) this == obj;

    public override int GetHashCode() => RuntimeHelpers.GetHashCode((object) this);

    private void InvokeDomainMethod(Action method) => this.container?.InvokeDomainMethod(method);

    public void NotifyPropertiesChanged()
    {
        this.NotifyPropertyChanged("X");
        this.NotifyPropertyChanged("Y");
    }
}
