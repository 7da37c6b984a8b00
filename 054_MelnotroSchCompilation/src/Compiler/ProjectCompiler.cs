/*
 * Turns a project's data into a CompiledData result. A single GlobalSignalsCreator and a shared
 * CompilationState are passed through a fixed sequence of processors. The data is then sorted and
 * scanned for differential pairs. CreateCompiledData is the public entry point. It wraps the build
 * with progress reporting, which runs only for project-type compilation. It also applies an
 * optional debug delay, logs the elapsed time, stamps the project version on the result, and can
 * run an integrity check that a debug switch enables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Melnotro.Sch.Core.Debug;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Compilation.Compiler.Processors;
using Melnotro.Sch.Compilation.Compiler.Settings;
using Melnotro.Sch.Compilation.Debug;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.ModelUtils;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using Melnotro.Sch.SignalCreator.Signals;
using Melnotro.Sch.Data.Project.Project;
using NLog;

namespace Melnotro.Sch.Compilation.Compiler
{
    public static class ProjectCompiler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static void Init()
        {
        }

        /// <summary>
        /// Entry point for one compilation. The stopwatch covers the debug delay, the signals
        /// creator and the build, but not the final validation, which runs after progress has ended
        /// and the time has been logged.
        /// </summary>
        public static CompiledData CreateCompiledData(
            ProjectData projectData,
            ProjectStructure projectStructure,
            ProjectHierarchies hierarchies,
            ProjectOptions projectOptions,
            IReadOnlyList<ProjectVariant> projectVariants,
            Core.Model.Annotations annotations,
            ProjectStructuresDifferences projectStructuresDiffs,
            IOriginalProjectProvider origProjectProvider,
            ICompilationSettings compilationSettings)
        {
            // The compilation type decides two things: whether progress is reported, and which
            // debug delay setting is read.
            CompilationType compilationType = CompilationTypeUtils.GetCompilationType(projectData);
            if (compilationType == CompilationType.Project)
            {
                // The access object may be null, in which case no progress is reported. For
                // schematic-type compilation this block is skipped entirely.
                var progress = DebugAdapter.Instance.Access;
                progress?.ProgressStart(ProgressType.Compilation);
            }


            var stopwatch = Stopwatch.StartNew();

            DebugHandleCompilationDelay(compilationType);

            // One signals creator instance is built here and shared by every processor in
            // BuildCompiledData.
            var signalsCreator = new GlobalSignalsCreator(projectData, projectStructure, hierarchies, projectOptions, annotations, origProjectProvider);

            var compiledData = BuildCompiledData(projectData, projectStructure, hierarchies, projectOptions, projectVariants, annotations, projectStructuresDiffs, origProjectProvider, compilationSettings, signalsCreator);

            // Copies the source version onto the result, so the result records which project
            // version it was built from.
            compiledData.Version = projectData.Version;

            // The format s\.fff prints the seconds component and milliseconds of the elapsed
            // TimeSpan, e.g. 2.345 s logs as 2.345. The third argument adds "logical" only for
            // ProjectDataLogical.
            Logger.Info("(V{1}) ({0:s\\.fff} s) Project {2} compilation completed", stopwatch.Elapsed, projectData.Version, projectData is ProjectDataLogical ? "logical" : string.Empty);

            // Closes the progress opened above under the same condition, so start and end stay
            // paired for project-type compilation.
            if (compilationType == CompilationType.Project)
            {
                var progress = DebugAdapter.Instance.Access;
                progress?.ProgressEnd(ProgressType.Compilation);
            }

            Validate(compiledData, projectData);

            return compiledData;
        }

        /// <summary>
        /// Schematic compilation reads the schematic delay. Any other type reads the project delay.
        /// The value is in seconds, so a delay of 3 blocks the calling thread for 3000 ms after
        /// logging a warning. Zero skips both the warning and the sleep.
        /// </summary>
        private static void DebugHandleCompilationDelay(CompilationType compilationType)
        {
            int delay;
            string compilationTypeName;

            if (compilationType == CompilationType.Schematic)
            {
                delay = DebugAdapter.Instance.SchematicCompilationDelay;
                compilationTypeName = "Schematic";
            }
            else
            {
                delay = DebugAdapter.Instance.ProjectCompilationDelay;
                compilationTypeName = "Project";
            }

            if (delay != 0)
            {
                Logger.Warn("{1} compilation delay: {0} s", delay, compilationTypeName);
                Thread.Sleep(1000 * delay);
            }
        }
        /// <summary>
        /// Runs the processors one after another on the calling thread, in the order shown, all
        /// writing into the same compiledData and sharing one CompilationState. Sorting happens
        /// only after the last processor has added its items. Differential pair analysis then works
        /// on the sorted data.
        /// </summary>
        private static CompiledData BuildCompiledData(
            ProjectData project,
            ProjectStructure projectStructure,
            ProjectHierarchies hierarchies,
            ProjectOptions projectOptions,
            IReadOnlyList<ProjectVariant> projectVariants,
            Core.Model.Annotations annotations,
            ProjectStructuresDifferences projectStructuresDiffs,
            IOriginalProjectProvider origProjectProvider,
            ICompilationSettings compilationSettings,
            SignalsCreator signalsCreator)
        {
            var compiledData = new CompiledData(project, projectStructure, hierarchies, projectOptions, projectVariants, annotations, projectStructuresDiffs, origProjectProvider, compilationSettings);

            var state = new CompilationState();
            new BusLinksProcessor(signalsCreator, compiledData).Process(state);
            new HarnessLinksProcessor(signalsCreator, compiledData).Process(state);
            new PartsProcessor(signalsCreator, compiledData).Process(state);
            new NetLinksProcessor(signalsCreator, compiledData).Process(state);
            new TraceObjectsProcessor(signalsCreator, compiledData).Process(state);
            new HiddenPinsProcessor(signalsCreator, compiledData).Process(state);
            new HarnessEntriesProcessor(signalsCreator, compiledData).Process(state);
            compiledData.SortSignalsPinsAndObjects();

            compiledData.AnalyzeDifferentialPairs();

            return compiledData;
        }

        /// <summary>
        /// Does nothing unless integrity checkers are enabled. The checker receives the project
        /// file path and the finished compiled data.
        /// </summary>
        private static void Validate(CompiledData compiledData, ProjectData projectData)
        {
            if (DebugAdapter.Instance.IntegrityCheckersEnabled)
            {
                var checker = new Layer3IntegrityChecker(projectData.ProjectFilePath, compiledData);
                checker.Check();
            }
        }
    }
}
