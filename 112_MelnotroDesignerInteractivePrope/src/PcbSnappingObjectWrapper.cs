/*
 * Presents a snapping item to the property editor. The plain wrapper sends enabled changes to the
 * wrapped item through the options container and then raises change notifications. The extended
 * wrapper reads and writes its enabled state through delegates supplied by the caller, which act
 * on the container. It is available only while object snapping is not disabled.
 */
using System;

using System.ComponentModel;

using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbSnappingObjectWrapper : BaseWrapper<PcbSnappingObject>
{
    public PcbSnappingObjectWrapper(PcbCursorSnapOptionsWrapper container, PcbSnappingObject wrappedObject)
    : base(wrappedObject, wrappedObject.Name)
    {
        Container = container;
    }

    public PcbSnappingObjectWrapper(string emptyValue) : base(emptyValue)
    { }

    public string Name => WrappedObject.Name;

    public virtual bool Enabled
    {
        // Reports false for an empty wrapper built from the string constructor, which has no
        // wrapped item.
        get => WrappedObject?.Enabled ?? false;
        set
        {
            if (WrappedObject == null)
            {
                return;
            }
            InvokeDomainMethod(() =>
            {
                WrappedObject.Enabled = value;
            });
        }
    }

    public virtual bool HasEnabledAvailable => true;

    public bool ShowHint => WrappedObject?.ShowHint ?? false;
    public string Hint => WrappedObject?.Hint;

    public void NotifyPropertiesChanged()
    {
        NotifyPropertyChanged(nameof(HasEnabledAvailable));
        NotifyPropertyChanged(nameof(Enabled));
    }

    protected PcbCursorSnapOptionsWrapper Container { get; }

    protected virtual void DoPropertiesChanged()
    {
        NotifyPropertiesChanged();
    }

    /// <summary>
    /// The action runs only when a container is present, but change notifications are raised either
    /// way, so the editor rereads Enabled after every attempted change.
    /// </summary>
    protected void InvokeDomainMethod(Action method)
    {
        Container?.InvokeDomainMethod(method);
        DoPropertiesChanged();
    }
}

public class PcbSnappingObjectWrapperExt : PcbSnappingObjectWrapper
{
    private readonly Func<PcbCursorSnapOptionsWrapper, bool> enableGetter;
    private readonly Action<PcbCursorSnapOptionsWrapper, bool> enableSetter;
    public PcbSnappingObjectWrapperExt(PcbCursorSnapOptionsWrapper container, PcbSnappingObject wrappedObject, Func<PcbCursorSnapOptionsWrapper, bool> enableGetter, Action<PcbCursorSnapOptionsWrapper, bool> enableSetter)
        : base(container, wrappedObject)
    {
        this.enableGetter = enableGetter;
        this.enableSetter = enableSetter;
    }

    public PcbSnappingObjectWrapperExt(string emptyValue) : base(emptyValue)
    { }


    /// <summary>
    /// Available unless the container's object snapping mode is Disable.
    /// </summary>
    public override bool HasEnabledAvailable => Container.SnapToObjects != SnapToObjectsMode.Disable;

    public override bool Enabled
    {
        // With no getter delegate the state reads as false, and with no setter a write is ignored;
        // this setter raises no change notification itself.
        get => enableGetter?.Invoke(Container) ?? false;
        set => enableSetter?.Invoke(Container, value);
    }
}
