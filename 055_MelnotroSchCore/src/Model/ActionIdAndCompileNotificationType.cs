using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Data.Project.Project;
using RT_Workspace;
using System;
using System.Threading;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Base.Cache;
using Melnotro.Sch.Core.Debug;

namespace Melnotro.Sch.Core.Model
{
    /// <summary>
    /// Identifies a notification action so its thread rules can be told apart.
    /// </summary>
    public enum ActionId
    {
        eCommonAction,
        None = eCommonAction,
        InvalidActionId = eCommonAction,
        ProcessConnectivity = eCommonAction,
        eStructureChanged,
        ProjectStructureChangedNotificationDoClearMelnotroProjectStructureChanges = eStructureChanged,
        /// <summary>
        /// Notifications for this id need no nested call guard, since they run only on the main
        /// thread.
        /// </summary>
        eSheetNumberingChanged, // DZ for this action id can be always executed on Main Thread, there are no illegal nested calls
        SheetNumberingUpdateProjectLabels = eSheetNumberingChanged,
        eUniqueIdsFixesMessage, // there is no guarantee here that it's executed on Main Thread. It should be executed on the Main Thread. The corresponding verification message producing can be nested under Recompile routine
    }

    /// <summary>
    /// Flags, so one registration can ask for both the pre and post compile calls.
    /// </summary>
    [Flags]
    public enum CompileNotificationType
    {
        eNone = 0,
        ePreCompile = 1,
        ePostCompile = 2,
        // The names the compiler uses: views and project components are refreshed after the compile.
        Pre = ePreCompile,
        PreCompileNotification = ePreCompile,
        Post = ePostCompile,
        PostCompileNotification = ePostCompile,
        UpdateDocumentViews = ePostCompile,
        RefreshProjectComponents = ePostCompile
    }
}
