/*
 * Exposes one snapping entity as a bindable on/off switch. The display name is looked up once from
 * a table keyed by the entity. IsEnabled reads and writes the entity's state straight on the
 * cursor snap options, so no state is cached here.
 */
using Melnotro.Controls.Wpf;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardObjectsForSnapping;

internal class SnappingObjectViewModel : NotifyPropertyChangedBase
{
    /// <summary>
    /// Matches the IsEnabled property name and is passed as the change-notification name.
    /// </summary>
    public const string IsEnabledFieldName = "IsEnabled";
    private readonly PCBInterfaces.IPCB_CursorSnapOptions cursorSnapOptions;
    private readonly TSnappingEntity snapEntity;

    public SnappingObjectViewModel(TSnappingEntity snapEntity, PCBInterfaces.IPCB_CursorSnapOptions cursorSnapOptions)
    {
        this.snapEntity = snapEntity;
        Name = Consts.cSnappingEntityStrings[snapEntity];
        this.cursorSnapOptions = cursorSnapOptions;
    }

    public string Name { get; }

    public bool IsEnabled
    {
        // With no snap options, the switch reads as off instead of failing.
        get => cursorSnapOptions?.GetState_SnappingEntity(snapEntity) ?? false;
        set
        {
            cursorSnapOptions.SetState_SnappingEntity(snapEntity, value);
            // Raised after the write so bindings re-read the state from the options.
            OnPropertyChanged(IsEnabledFieldName);
        }
    }
}
