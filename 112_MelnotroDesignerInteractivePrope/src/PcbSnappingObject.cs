/*
 * Exposes one snapping entity as a named item that can be switched on and off. The name comes from
 * a lookup table keyed by the entity, and the enabled state is read from and written to the shared
 * snap options.
 */
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbSnappingObject
{
    private readonly RT_PCB.TSnappingEntity snapEntity;

    public PcbCursorSnapOptionsWrapper Options { get; }

    public PcbSnappingObject(PcbCursorSnapOptionsWrapper options, RT_PCB.TSnappingEntity snapEntity)
    {
        Options = options;
        // The display name is fixed at construction by looking the entity up in the constant
        // string table.
        Name = RT_PCB.Consts.cSnappingEntityStrings[snapEntity];
        this.snapEntity = snapEntity;
    }

    public string Name { get; }
    public bool ShowHint => !string.IsNullOrEmpty(Hint);
    public string Hint { get; set; }
    private bool isEnabled = true;
    public bool Enabled
    {
        get => GetEnabled();
        set => SetEnabled(value);
    }

    protected bool GetEnabled()
    {
        isEnabled = Options.GetSnappingEntityEnabled(snapEntity);
        return isEnabled;
    }
    protected void SetEnabled(bool value)
    {
        Options.SetSnappingEntityEnabled(snapEntity, value);
        isEnabled = value;
    }

}
