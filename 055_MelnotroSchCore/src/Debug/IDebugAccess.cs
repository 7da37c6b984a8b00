/*
 * Defines progress stages and the debugging hooks a host offers to the core: writing log lines to
 * a debug view, exporting or verifying the model, timing progress stages and shutting down.
 */
using NLog;
using System;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Debug
{
    public enum ProgressType
    {
        eLayer2,
        eLayer3,
        eUdm,
        eNotification,
        ePaint,
        // The names the compiler uses.
        Compilation = eLayer3,
        /// <summary>
        /// Like the aliases around it, this shares a value: Compile equals eUdm, so turning eUdm
        /// back into text may give either name, and a switch cannot list both as cases.
        /// </summary>
        Compile = eUdm,
        UserInterface = eNotification
    }

    public interface IDebugAccess
    {
        void DebugViewAddLine(string logMessage, LogLevel logDataLogLevel);
        void ExportModelToTextFile(SchematicData schematicDataToCompare,
            string additionalFilesNamesValue = "");
        IModelExporter CreateModelExporter(Func<Layer2Id, CoreObject> dataProvider);
        void ProgressStart(ProgressType progress);
        void ProgressEnd(ProgressType progress);
        void ShutDown();
        void ProcessingTime(TimeSpan elapsedProcessingTime);
        void VerifyModel(ProjectChangesWatcher projectWatcher, string currentDocumentPath,
            string activeDocumentPath);
    }
}
