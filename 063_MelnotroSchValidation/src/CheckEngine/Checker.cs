/*
 * Finds violation-check classes by reflection, creates new instances on each run, walks the
 * compiled project and its schematics through them, and returns the violations whose resolved
 * error level is reportable. The constructor sorts the candidate types into three lists once. Run
 * uses the lists picked by the requested check types and runs schematic, long-running schematic
 * and project checks in that order. Each group is first narrowed to checks with at least one
 * reportable error kind, then fed objects through Visit and Accept calls, then finished and
 * drained by CollectCheckViolations, which sets each violation's error level from the reporting
 * options or the ERC connection matrix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Verification;
using Melnotro.Sch.Data.Project.Interfaces;
using Melnotro.Sch.Interfaces.Verification;
using Melnotro.Sch.Validation.Checks;
using RT_Workspace;
using NLog;
using SignalDataModel = Melnotro.Sch.SignalCreator.Model;
using Workspace = RT_Workspace;

namespace Melnotro.Sch.Validation.CheckEngine
{
    /// <summary>
    /// This class performs project and schematic checks.
    /// </summary>
    public class Checker : ICheckEngine
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds non-abstract types under the check namespace that derive from
        /// SchematicViolationCheck but do not implement ILongRunningCheck; they run only when
        /// eSchematic is requested.
        /// </summary>
        private readonly List<Type> schematicCheckTypes;
        /// <summary>
        /// Holds the schematic checks that do implement ILongRunningCheck, kept apart so they run
        /// only when eSchematicLong is requested.
        /// </summary>
        private readonly List<Type> schematicLongCheckTypes;
        /// <summary>
        /// Holds types derived from ProjectViolationCheck; the long-running marker is not consulted
        /// for these.
        /// </summary>
        private readonly List<Type> projectCheckTypes;

        /// <summary>
        /// Scans every type in the assembly that contains Checker, so a check class placed in the
        /// check namespace is picked up without registration.
        /// </summary>
        public Checker()
            : this(Assembly.GetExecutingAssembly().GetTypes().ToList())
        {
        }

        public Checker(List<Type> types)
        {
            // The filter uses StartsWith, so types in namespaces nested under IViolationCheck's
            // namespace also qualify; types with no namespace fail the null test.
            var @namespace = typeof (IViolationCheck).Namespace;

            schematicCheckTypes = types.Where(
                t => t.Namespace != null &&
                     t.Namespace.StartsWith(@namespace) &&
                     !t.IsAbstract &&
                     typeof(SchematicViolationCheck).IsAssignableFrom(t) &&
                     !typeof(ILongRunningCheck).IsAssignableFrom(t)).ToList();
            schematicLongCheckTypes = types.Where(
                t => t.Namespace != null &&
                     t.Namespace.StartsWith(@namespace) &&
                     !t.IsAbstract && 
                     typeof (SchematicViolationCheck).IsAssignableFrom(t) &&
                     typeof (ILongRunningCheck).IsAssignableFrom(t)).ToList();
            projectCheckTypes = types.Where(
                t => t.Namespace != null &&
                     t.Namespace.StartsWith(@namespace) &&
                     !t.IsAbstract && 
                     typeof (ProjectViolationCheck).IsAssignableFrom(t)).ToList();
        }

        /// <summary>
        /// Sorts by a relevance score and keeps the first count items; nothing is evaluated until
        /// the result is enumerated.
        /// </summary>
        public static IEnumerable<ISchViolation> LimitAndOrderByRelevance(IEnumerable<ISchViolation> violations, int count)
        {
            // At level 0 the score is 1 if not suppressed and 0 if suppressed; at other levels it
            // is the numeric level plus 4 when not suppressed. Example: an unsuppressed level-2
            // violation scores 6 and sorts ahead of a suppressed level-3 one, which scores 3.
            // OrderByDescending is stable, so equal scores keep input order, and a count of zero
            // or less yields nothing.
            return 
                violations
                    .OrderByDescending(v => v.ErrorLevel == 0 ? v.IsSuppressed ? 0 : 1 : (int)v.ErrorLevel + (v.IsSuppressed ? 0 : 4))
                    .Take(count);
        }

        public List<ISchViolation> Run(ICompiledData compiledData)
        {
            // Takes the reporting options and ERC matrix from the compiled project's own options
            // and runs the default check types.
            var errorReportingOptions = compiledData.ProjectOptions.ErrorReporting;
            var ercConnectionMatrix = compiledData.ProjectOptions.ERCConnectionMatrix;
            return Run(compiledData, ProjectValidator.DefaultCheckTypes, errorReportingOptions, ercConnectionMatrix);
        }

        public List<ISchViolation> Run(ICompiledData compiledData, IReadOnlyList<CheckType> checkTypes, IErrorReportingOptions reportingOptions, IERCConnectionMatrix ercConnectionMatrix)
        {
            var violations = new List<ISchViolation>();
            
            var compData = compiledData as CompiledData;
            // Only the concrete CompiledData is accepted because the runners need its Project and
            // signal collections; any other implementation is rejected with its type name as the
            // message.
            if (compData == null) throw new ArgumentException(compiledData.GetType().Name, "compiledData");

            ProjectData project = compData.Project;

            try
            {
                if (checkTypes.Contains(CheckType.eSchematic))
                {
                    // Creating new instances on each run keeps state gathered during visits out of
                    // the next run; each check type needs a public parameterless constructor for
                    // Activator.CreateInstance.
                    var schematicChecks = schematicCheckTypes.Select(t => (SchematicViolationCheck)Activator.CreateInstance(t)).ToList();
                    violations.AddRange(RunSchematicChecks(project, compiledData, schematicChecks, reportingOptions, ercConnectionMatrix));
                }
                if (checkTypes.Contains(CheckType.eSchematicLong))
                {
                    var schematicLongChecks = schematicLongCheckTypes.Select(t => (SchematicViolationCheck)Activator.CreateInstance(t)).ToList();
                    violations.AddRange(RunSchematicChecks(project, compiledData, schematicLongChecks, reportingOptions, ercConnectionMatrix));
                }
                if (checkTypes.Contains(CheckType.eProject))
                {
                    var projectChecks = projectCheckTypes.Select(t => (ProjectViolationCheck)Activator.CreateInstance(t)).ToList();
                    violations.AddRange(RunProjectChecks(project, compiledData, projectChecks, reportingOptions, ercConnectionMatrix));
                }
            }
            catch (Exception ex)
            {
                // Logs at fatal level, then throw; rethrows with the original stack trace, so no
                // partial list is returned.
                Logger.Fatal(ex);
                throw;
            }

            return violations;
        }

        /// <summary>
        /// Runs the requested checks and passes the full list to LimitAndOrderByRelevance.
        /// </summary>
        public IEnumerable<ISchViolation> RunLimitAndOrderByRelevance(ICompiledData compiledData, IReadOnlyList<CheckType> checkTypes, IErrorReportingOptions errorReportingOptions, IERCConnectionMatrix ercConnectionMatrix, int count)
        {
            return LimitAndOrderByRelevance(Run(compiledData, checkTypes, errorReportingOptions, ercConnectionMatrix), count);
        }

        private static IEnumerable<ISchViolation> RunSchematicChecks(ProjectData project, ICompiledData compiledData, List<SchematicViolationCheck> schematicChecks, 
            IErrorReportingOptions reportingOptions, IERCConnectionMatrix ercConnectionMatrix)
        {
            var violations = new List<ISchViolation>();

            var compData = compiledData as CompiledData;
            if (compData != null)
            {
                // Skips a check when none of its error kinds would be reported. Connection-matrix
                // kinds always count, because their level comes from the matrix for each code pair
                // rather than from the reporting options. A check with an empty ErrorKinds list is
                // never run.
                var schematicChecksToPerform = schematicChecks.Where(
                    check => check.ErrorKinds.Any(
                        errorKind => reportingOptions.GetErrorLevelByErrorKind(errorKind) != TErrorLevel.NoReport ||
                                     Workspace.Consts.cErrorKindSetUseConnectionMatrix.Contains(errorKind))).ToList();
                Perform(project, compData, reportingOptions, ercConnectionMatrix, schematicChecksToPerform, violations);
            }

            return violations;
        }

        private static void Perform(ProjectData project, CompiledData compiledData, IErrorReportingOptions reportingOptions, IERCConnectionMatrix ercConnectionMatrix, 
            List<SchematicViolationCheck> schematicChecksToPerform, List<ISchViolation> violations)
        {
            // Every check sees the compiled data and the project before any schematic.
            foreach (var check in schematicChecksToPerform)
            {
                check.Visit(compiledData);
                check.Visit(project);
            }

            // For each schematic, every check visits the sheet itself, then receives each unmasked
            // object through obj.Accept, then each unmasked connection link; masked objects and
            // links are skipped for all checks.
            foreach (var schematic in project.Schematics.Values)
            {
                foreach (var check in schematicChecksToPerform)
                {
                    check.Visit(schematic);
                }

                var objects = schematic.GetObjects();
                foreach (var obj in objects)
                {
                    if (schematic.IsMasked(obj)) continue;
                    foreach (var check in schematicChecksToPerform)
                    {
                        obj.Accept(check);
                    }
                }

                var connectionLinks = schematic.GetConnectionLinks();
                foreach (var connectionLink in connectionLinks)
                {
                    if (schematic.IsMasked(connectionLink)) continue;
                    foreach (var check in schematicChecksToPerform)
                    {
                        check.Visit(connectionLink);
                    }
                }
            }

            // Finish runs only after all sheets are visited, so checks that gather data across
            // schematics can emit their violations before collection.
            foreach (var check in schematicChecksToPerform)
            {
                check.Finish();
                CollectCheckViolations(check, violations, reportingOptions, ercConnectionMatrix);
            }
        }

        private static IEnumerable<ISchViolation> RunProjectChecks(ProjectData project, ICompiledData compiledData, List<ProjectViolationCheck> projectChecks, 
            IErrorReportingOptions reportingOptions, IERCConnectionMatrix ercConnectionMatrix)
        {
            var violations = new List<ISchViolation>();

            var compData = compiledData as CompiledData;
            
            if (compData != null)
            {
                var projectChecksToPerform = projectChecks.Where(
                    check => check.ErrorKinds.Any(
                        errorKind => reportingOptions.GetErrorLevelByErrorKind(errorKind) != TErrorLevel.NoReport ||
                                     Workspace.Consts.cErrorKindSetUseConnectionMatrix.Contains(errorKind))).ToList();
                Perform(project, reportingOptions, ercConnectionMatrix, projectChecksToPerform, compData, violations);
            }

            return violations;
        }

        private static void Perform(ProjectData project, IErrorReportingOptions reportingOptions, IERCConnectionMatrix ercConnectionMatrix, List<ProjectViolationCheck> projectChecksToPerform, CompiledData compiledData, List<ISchViolation> violations)
        {
            // This Visit comes first because ProjectViolationCheck stores Schematics and
            // CompiledData in it, and the helpers used during later visits read them.
            foreach (var projectCheck in projectChecksToPerform)
            {
                projectCheck.Visit(project, compiledData);
            }

            // Plain, wide and harness signals, differential pairs and parts are then visited in
            // that order, with each item passed to every check before the next item.
            foreach (var signal in compiledData.GetSignals())
            {
                foreach (var signalCheck in projectChecksToPerform)
                {
                    signalCheck.VisitSignal(signal);
                }
            }

            foreach (var signal in compiledData.GetWideSignals())
            {
                foreach (var signalCheck in projectChecksToPerform)
                {
                    signalCheck.VisitWideSignal(signal);
                }
            }

            foreach (var signal in compiledData.GetHarnessSignals())
            {
                foreach (var signalCheck in projectChecksToPerform)
                {
                    signalCheck.VisitHarnessSignal(signal);
                }
            }

            foreach (var differentialPairInfo in compiledData.GetDifferentialPairInfosCollector().GetDifferentialPairInfos())
            {
                foreach (var differentialPairInfoCheck in projectChecksToPerform)
                {
                    differentialPairInfoCheck.Visit(differentialPairInfo);
                }
            }

            foreach (var module in compiledData.GetParts())
            {
                // Each module entry's value holds that module's parts, and the foreach casts each
                // element to IPartInfo.
                foreach (SignalDataModel.IPartInfo partInfo in module.Value)
                {
                    foreach (var partCheck in projectChecksToPerform)
                    {
                        partCheck.Visit(partInfo);
                    }
                }
            }

            foreach (var check in projectChecksToPerform)
            {
                check.Finish();
                CollectCheckViolations(check, violations, reportingOptions, ercConnectionMatrix);
            }
        }

        private static void CollectCheckViolations(ViolationCheck check, List<ISchViolation> checks, IErrorReportingOptions reportingOptions, IERCConnectionMatrix ercConnectionMatrix)
        {
            foreach (var violation in check.GetViolations())
            {
                // Connection-matrix kinds take the matrix level for the violation's two connection
                // codes, and all other kinds take the reporting-option level for their error kind.
                // The level is written onto the violation object itself, and violations resolving
                // to NoReport are dropped.
                violation.ErrorLevel = Workspace.Consts.cErrorKindSetUseConnectionMatrix.Contains(violation.ErrorKind)
                    ? ercConnectionMatrix.ErrorLevel(violation.Code1, violation.Code2)
                    : reportingOptions.GetErrorLevelByErrorKind(violation.ErrorKind);
                if (violation.ErrorLevel != TErrorLevel.NoReport)
                    checks.Add(violation);
            }
            // Clearing after draining keeps a check's violations from being collected twice.
            check.ClearViolations();
        }
    }
}
