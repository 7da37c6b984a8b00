// Stand-in for the host's interop enum Rt_Schematic.TParameter_ReadOnlyState.
namespace Rt_Schematic
{
    [System.Flags]
    public enum TParameter_ReadOnlyState
    {
        eParameter_ReadOnlyState_Normal = 0,
        eReadOnlyState_NotReadOnly = 0,
        eParameter_ReadOnlyStateName = 1,
        eParameter_ReadOnlyStateValue = 2,
        eParameter_ReadOnlyState_NameAndValue = 3,
        eParameter_ReadOnlyState_Locked = 1,
        eParameterReadOnlyState_Designator = 1,
        eReadOnlyState_System = 3,
        eParameter_ReadOnlyState_NotRuleEditable = 4,
        eParameter_ReadOnlyState_SystemParameter = 8,
        Unlocked = 0,
        LocalLock = 16,
        eParameter_EditIsEnabled = 0,
        eParameter_ValueIsReadOnly = 2,
        cPROnlyDesignatorIdentifierLocked = 32,
        None = 0,
        eParameter_ReadOnlyState_NotReadOnly = 0,
        UserLock = 64,
        eParameter_ReadOnlyStateWithVisibilityAndFormattingEditing = 128,
        eParameter_ReadOnlyStateWithFormattingEditing = 256,
        eReadOnly_Total = 3,
        eReadOnly_ValueOnly = 1,
        eReadOnly_Partial = 2,
        eParameter_ReadOnly_Param = 1,
        eParameter_ReadOnly_ParamAndValue = 3,
        eParameterReadOnlyState_All = 0,
        eParameterReadOnlyState_AllReadable = 3
    }
}
