/*
 * Exposes one snap point of a 3D component body as editable X, Y and Z values. The point is cached
 * locally. Reload reads it from the body at Index, and each coordinate setter changes the cache
 * and then writes it back through the owning data object's InvokeDomainMethod, which calls
 * UpdateWrappedObject. Index 0 is the origin and is read-only: its setters change nothing but
 * still raise change notifications. The owning collection assigns Index, and must do so before
 * calling Reload.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using RT_PCB;
using System;
using System.Runtime.CompilerServices;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class Pcb3DBodySnapPointWrapper : PcbMeasurementInterfaceWrapper, INotifyObject
{
    private readonly Pcb3DBodyDataObject container;
    private TCoordPoint3D snapPoint;

    public Pcb3DBodySnapPointWrapper(IPCB_ComponentBody wrappedObject, Pcb3DBodyDataObject container)
        : base(wrappedObject, container)
    {
        this.container = container;
    }

    public IPCB_ComponentBody WrappedObject => base.WrappedObject as IPCB_ComponentBody;

    public bool IsOrigin => Index == 0;

    public int Index { get; private set; }

    public SmartNumericValue<int> X
    {
        get => snapPoint.x;
        set
        {
            if (!IsOrigin)
            {
                // A calculated entry is given the current coordinate as its numeric parameter
                // before Compute, so its result is derived from the present value.
                if (value.IsCalculated)
                {
                    value.SetNumericParam(snapPoint.x);
                }
                snapPoint.x = (int)value.Compute();
                // Without a container the cached value still changes, but nothing is written to
                // the body.
                InvokeDomainMethod(UpdateWrappedObject);
            }

            // Raised even for the origin, so a rejected edit is re-read from the unchanged cache.
            NotifyPropertyChanged(nameof(X));
            NotifyPropertyChanged(nameof(MeasurementSystem));
        }
    }

    public SmartNumericValue<int> Y
    {
        get => snapPoint.y;
        set
        {
            if (!IsOrigin)
            {
                if (value.IsCalculated)
                {
                    value.SetNumericParam(snapPoint.y);
                }
                snapPoint.y = (int)value.Compute();
                InvokeDomainMethod(UpdateWrappedObject);
            }

            NotifyPropertyChanged(nameof(Y));
            NotifyPropertyChanged(nameof(MeasurementSystem));
        }
    }

    public SmartNumericValue<int> Z
    {
        get => snapPoint.z;
        set
        {
            if (!IsOrigin)
            {
                if (value.IsCalculated)
                {
                    value.SetNumericParam(snapPoint.z);
                }
                snapPoint.z = (int)value.Compute();
                InvokeDomainMethod(UpdateWrappedObject);
            }
            NotifyPropertyChanged(nameof(Z));
            NotifyPropertyChanged(nameof(MeasurementSystem));
        }
    }

    public void SetIndex(int value)
    {
        Index = value;
    }

    public void SetSnapPoint(TCoordPoint3D value)
    {
        snapPoint = value;
    }

    public void Reload()
    {
        if (WrappedObject != null)
        {
            // Reads by position, so Index must already match this point's slot on the body.
            snapPoint = WrappedObject.GetState_SnapPoint(Index);
        }
        else
        {
            snapPoint = new TCoordPoint3D { x = 0, y = 0, z = 0 };
        }
    }

    public void UpdateWrappedObject()
    {
        if (!IsOrigin)
        {
            WrappedObject?.SetState_SnapPoint(Index, snapPoint);
        }
    }

    public override bool Equals(object obj)
    {
        // Uses reference identity, so two wrappers for the same point are never equal, and list
        // removal finds only the exact instance passed.
        return this == obj;
    }

    public override int GetHashCode()
    {
        return RuntimeHelpers.GetHashCode(this);
    }

    private void InvokeDomainMethod(Action method)
    {
        container?.InvokeDomainMethod(method);
    }

    public void NotifyPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(X));
        NotifyPropertyChanged(nameof(Y));
        NotifyPropertyChanged(nameof(Z));
    }
}
