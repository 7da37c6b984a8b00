using System;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Debug
{
    /// <summary>
    /// One shared set of debug switches and the debug module's access point (null when no debug
    /// module is attached). Also follows schematic reloads per project; a reload without a
    /// project counts for every project.
    /// </summary>
    public class DebugAdapter
    {
        public static DebugAdapter Instance { get; } = new DebugAdapter();

        private readonly SchematicsReloadings reloadings = new SchematicsReloadings();

        public IDebugAccess Access { get; set; }

        public bool TestMode { get; set; }
        public bool IntegrityCheckersEnabled { get; set; }
        public bool DetailedCmdLoggingEnabled { get; set; }
        public bool HitTestLoggingEnabled { get; set; }
        public bool PainterLoggingEnabled { get; set; }
        public bool ScrapLoggingEnabled { get; set; }
        public bool EditorRecording { get; set; }
        public bool EditorRecordingMultiple { get; set; }
        public bool CompilationDisabled { get; set; }
        /// <summary>Seconds each schematic or project compilation waits before it starts (0: none).</summary>
        public int SchematicCompilationDelay { get; set; }
        public int ProjectCompilationDelay { get; set; }

        /// <summary>Attaches the debug module when one is registered.</summary>
        public void Init() => Access = Base.Utils.IoCProvider.ResolveOptional<IDebugAccess>();

        public void ShutDown() => Access?.ShutDown();

        public void SchematicReloadingStarted() => reloadings.SchematicReloadingStarted(Layer2Id.Empty);

        public void SchematicReloadingStarted(Layer2Id projectId) => reloadings.SchematicReloadingStarted(projectId);

        public void SchematicReloadingFinished() => reloadings.SchematicReloadingFinished(Layer2Id.Empty);

        public void SchematicReloadingFinished(ProjectData projectData) => reloadings.SchematicReloadingFinished(projectData.Id);

        public bool IsAnySchematicReloadingInProgress(Layer2Id projectId) => reloadings.IsAnySchematicReloadingInProgress(projectId);

        public bool HasAnySchematicReloadingOccurredSince(Layer2Id projectId, DateTime time) => reloadings.HasAnySchematicReloadingOccurredSince(projectId, time);
    }
}
