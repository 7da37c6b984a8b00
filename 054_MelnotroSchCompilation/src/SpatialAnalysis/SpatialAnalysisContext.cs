/*
 * Keeps a private copy of one schematic for spatial analysis and replays registered object changes
 * on it. Init builds that copy on a background task and sets an event when the attempt ends.
 * PerformSpatialAnalysis and GenerateDMDocument each wait up to one second for that event and do
 * no work if no copy exists. RegisterObjectToBeUpdated accumulates data objects in a shared
 * SchProcessAction, which PerformSpatialAnalysis applies to the copy before pushing any resulting
 * scrap compiled objects to the dynamic compilator. The copy is built, and the document generated,
 * under the project's data-access reader lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.ProjectUtils;
using Melnotro.Sch.Data.Project;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Sch.Interfaces.Core;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.DesignUtils;
using NLog;
using RT_SchDataModel;
using RT_Workspace;
using SCHInterfaces;
using Project = Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Compilation.SpatialAnalysis
{
    public class SpatialAnalysisContext : SCHInterfaces.ISpatialAnalysisContext
    {
        #region Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Resolved from the IoC container on first use, then shared by all instances.
        /// </summary>
        private static ISchDynamicCompilatorExt dynamicCompilator;
        private readonly ProjectData projectData;
        /// <summary>
        /// Collects every object accepted by RegisterObjectToBeUpdated; analysis reads it but does
        /// not modify it.
        /// </summary>
        private readonly SchProcessAction processAction = new SchProcessAction(null, null);
        /// <summary>
        /// Set once the initialization attempt ends, whether or not a builder was created, so
        /// waiters are released on failure too.
        /// </summary>
        private readonly ManualResetEventSlim schematicCopyBuilderInitEvent = new ManualResetEventSlim();
        /// <summary>
        /// Stays null until InitInternal succeeds, and remains null if the schematic is not found
        /// or its data is not owned by a sheet.
        /// </summary>
        private SchematicBuilder schematicCopyBuilder;

        #endregion

        #region Properties

        private static ISchDynamicCompilatorExt DynamicCompilator =>
                dynamicCompilator ?? (dynamicCompilator = IoCProvider.Resolve<ISchDynamicCompilatorExt>());

        public string SchematicFilePath { get; }
        public string ProjectFilePath => projectData.ProjectFilePath;

        #endregion

        public SpatialAnalysisContext(string schematicFilePath, ProjectData projectData)
        {
            SchematicFilePath = schematicFilePath;
            this.projectData = projectData;
        }

        #region Public methods

        public void Init()
        {
            // Runs off the calling thread; an exception from InitInternal goes to the
            // unhandled-exception consumer instead of escaping the task, so the outcome log and
            // the event set still run.
            Task.Run(() =>
            {
                var stopwatch = Stopwatch.StartNew();

                try
                {
                    InitInternal();
                }
                catch (Exception ex)
                {
                    IoCProvider.Resolve<IUnhandledExceptionConsumer>().Process(ex);
                }

                Logger.Info("(V{0}) ({1:s\\.fff} s) Initialization of the SpatialAnalysisContext for the {2} schematic finished with a {3}.",
                        projectData.Version,
                        stopwatch.Elapsed,
                        SchematicFilePath,
                        schematicCopyBuilder != null ? "success" : "failure");

                schematicCopyBuilderInitEvent.Set();
            });
        }

        private void InitInternal()
        {
            ProjectSynchronization synchronization = projectData.Synchronization;

            // Waits up to one minute for the schematic to load before looking it up.
            synchronization.WaitForDocumentLoading(SchematicFilePath, TimeSpan.FromMinutes(1));

            SchematicData schematicData = projectData.GetSchematicByPath(SchematicFilePath);

            if (schematicData?.SchData.GetOwner() is ISheet)
            {
                synchronization.GetDataAccessReaderLock(nameof(InitInternal));

                try
                {
                    // The builder works on a new SchematicData made from the loaded one and marked
                    // Complete; the reader lock is released even if creation throws.
                    schematicCopyBuilder = SchematicBuilder.Create(
                            new SchematicData(schematicData, Melnotro.Sch.Interfaces.Design.SchematicDataState.Complete), true);
                }
                finally
                {
                    synchronization.ReleaseDataAccessReaderLock();
                }
            }
        }

        public void RegisterObjectToBeUpdated(IGraphicalObject objectToBeUpdated)
        {
            // Objects that are not data-object owners, or have no data object, are ignored without
            // logging.
            ISchDataObject dataObjectToBeUpdated = (objectToBeUpdated as IDataObjectOwner)?.GetDataObject();

            if (dataObjectToBeUpdated != null && IsDataObjectToBeUpdatedValid(dataObjectToBeUpdated))
            {
                processAction.UpdateObject(dataObjectToBeUpdated);

                Logger.Debug(
                        "(V{0}) {1} with UniqueID = {2} registered in the SpatialAnalysisContext of the {3} schematic.",
                        projectData.Version,
                        dataObjectToBeUpdated.GetObjectID(),
                        dataObjectToBeUpdated.GetUniqueId(),
                        SchematicFilePath);
            }
        }

        /// <summary>
        /// Rejects objects with an empty unique id, and containers in which any child returned by
        /// GetAllChildrenOfSchData has an empty id.
        /// </summary>
        private bool IsDataObjectToBeUpdatedValid(ISchDataObject dataObjectToBeUpdated)
        {
            if (dataObjectToBeUpdated.GetUniqueId().Length == 0)
            {
                return false;
            }

            if (dataObjectToBeUpdated is ISchDataContainer schDataContainer)
            {
                List<ISchDataObject> allChildren = UniqueIdUtils.GetAllChildrenOfSchData(schDataContainer, false).ToList();

                if (allChildren.Any(obj => obj.GetUniqueId().Length == 0))
                {
                    return false;
                }
            }

            return true;
        }

        public void PerformSpatialAnalysis()
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            // Waits at most one second; if initialization is still running, the builder is still
            // null and the error branch logs the failure.
            schematicCopyBuilderInitEvent.Wait(TimeSpan.FromSeconds(1));

            if (schematicCopyBuilder != null)
            {
                SchProcessAction processActionToUse = GetProcessActionToUse();

                // Each scrap compiled object reported by the builder goes to the dynamic
                // compilator together with this project's path and this schematic's path.
                schematicCopyBuilder.ProcessObjectsSynchronized(processActionToUse, out IReadOnlyList<IBasicContainer> scrapCompiledObjects);

                if (scrapCompiledObjects.Count > 0)
                {
                    string projectFilePath = projectData.ProjectFilePath;

                    scrapCompiledObjects.ForEach(scrapCompiledObject =>
                            DynamicCompilator.UpdateObject(scrapCompiledObject, projectFilePath, SchematicFilePath));
                }

                Logger.Info("(V{0}) ({1:s\\.fff} s) Spatial-analysis successfully performed on the {2} schematic.",
                        projectData.Version,
                        stopwatch.Elapsed,
                        SchematicFilePath);
            }
            else
            {
                Logger.Error(
                        "(V{0}) ({1:s\\.fff} s) Can't perform spatial-analysis on the {2} schematic - there is no SchematicBuilder ready to be used.",
                        projectData.Version,
                        stopwatch.Elapsed,
                        SchematicFilePath);
            }
        }

        /// <summary>
        /// Returns the registered action unchanged unless it holds a wire outside any container. In
        /// that case it returns a copy in which each such wire is excluded and, where the builder's
        /// sheet has an object with the same unique id, that object is updated instead.
        /// </summary>
        private SchProcessAction GetProcessActionToUse()
        {
            ISchDataSheet dataSheet = null;
            SchProcessAction processActionToUse = null;

            // The sheet is fetched from the builder at most once, and only when a free wire needs
            // a lookup.
            ISchDataSheet GetDataSheet() => dataSheet ?? (dataSheet = schematicCopyBuilder.GetSchematicData().SchData);

            // Creates the copy on first need, seeded with all registered objects, so the shared
            // processAction stays untouched.
            SchProcessAction GetProcessActionToUse()
            {
                if (processActionToUse == null)
                {
                    processActionToUse = new SchProcessAction(null, null);
                    processAction.Updated.ForEach(dataObjectToBeUpdated => processActionToUse.UpdateObject(dataObjectToBeUpdated));
                }

                return processActionToUse;
            }

            foreach (ISchDataObject objToBeUpdated in processAction.Updated)
            {
                if (objToBeUpdated is ISchDataWire && !objToBeUpdated.GetInContainer())
                {
                    GetProcessActionToUse().ExcludeObjectFromUpdate(objToBeUpdated);

                    // No need to update the wires already present in the SchematicBuilder
                    ISchDataObject objInBuilder = GetDataSheet().GetObjectByUniqueId(objToBeUpdated.GetUniqueId());

                    if (objInBuilder != null)
                    {
                        GetProcessActionToUse().UpdateObject(objInBuilder);
                    }
                }
            }

            // When no free wire was found, the copy was never created and the original action is
            // used.
            return processActionToUse ?? processAction;
        }

        public IDocument GenerateDMDocument()
        {
            // Same one-second wait as in PerformSpatialAnalysis; null is returned when no builder
            // is ready.
            schematicCopyBuilderInitEvent.Wait(TimeSpan.FromSeconds(1));

            if (schematicCopyBuilder == null)
            {
                return null;
            }

            ProjectSynchronization synchronization = projectData.Synchronization;
            synchronization.GetDataAccessReaderLock("SpatialAnalysisContext.GenerateDMDocument()");

            try
            {
                // Options come from the project's owning container, and the document is built from
                // the builder's copy, not from the live schematic.
                IProjectContainer projectContainer = projectData.Owner;
                Project.ProjectOptions projectOptions = projectContainer.ProjectOptions;

                return UDMUtils.CreateFreeDocumentLogicalAdapter(schematicCopyBuilder.GetSchematicData(),
                        projectData,
                        projectOptions,
                        projectContainer);
            }
            finally
            {
                synchronization.ReleaseDataAccessReaderLock();
            }
        }

        #endregion
    }
}
