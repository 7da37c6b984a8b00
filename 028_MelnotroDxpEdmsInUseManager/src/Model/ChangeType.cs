/*
 * Flags naming kinds of change; values 2, 4 and 8 combine by OR.
 */
using System;

namespace Melnotro.Dxp.Edms.InUseManager.Model
{
    [Flags]
    public enum ChangeType
    {
        None = 0,
        ConflictEditorAppeared = 1 << 1,
        UsersChanged = 1 << 2,
        ProjectVcsRevisionChanged = 1 << 3
    }
}
