using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Compiler.Settings;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.Interfaces.Compilation.DDM;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using Rt_AdvSim;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    /// <summary>
    /// Helpers shared by the unified data model (UDM) adapters and their collectors.
    /// </summary>
    public static class UDMUtils
    {
        /// <summary>Enumerates an indexed DDM collection, e.g. a net's parameters through DM_ParameterCount and DM_Parameters.</summary>
        public static IEnumerable<T> GetObjects<T>(this int count, Func<int, T> getter)
        {
            for (int i = 0; i < count; i++)
            {
                yield return getter(i);
            }
        }

        /// <summary>Enumerates an indexed collection of DDM objects, keeping the adapters of the given type.</summary>
        public static IEnumerable<T> GetObjectAdapters<T>(this int count, Func<int, object> getter) where T : BaseAdapter
        {
            return GetObjects(count, getter).OfType<T>();
        }

        /// <summary>DDM string values are never null: a missing value is returned as an empty string.</summary>
        public static string GetValueToReturn(this string value)
        {
            return value ?? string.Empty;
        }

        /// <summary>An object occurrence that stands for one line of a bus, inferred from the bus's net label.</summary>
        public static bool IsInferredObject(this ObjectInfo objectInfo)
        {
            return objectInfo.BusSignalIndex.HasValue && objectInfo.BusSignalIndex.Value >= 0;
        }

        /// <summary>An object occurrence reached through the entries of a signal harness.</summary>
        public static bool IsInferredFromHarness(this ObjectInfo objectInfo)
        {
            return objectInfo.HarnessEntriesPath != null && !objectInfo.HarnessEntriesPath.IsEmpty();
        }

        /// <summary>
        /// A signal that only a bus or harness stands for: it has no pin, and each of its objects
        /// is an occurrence inferred from a bus or harness name.
        /// </summary>
        public static bool IsInferredSignal(this SignalInfo signal)
        {
            return signal.GetPins(withNonConnectionPin: true).Count == 0 &&
                   signal.GetNonPinObjects().All(objectInfo => objectInfo.IsInferredObject() || objectInfo.IsInferredFromHarness());
        }

        /// <summary>A bus line belongs to a bus section when the section's wide signal holds the line's sub-signal.</summary>
        public static bool DoesBusWireBelongToBusSection(INet net, INet section)
        {
            return net is NetBaseAdapter wire && section is NetBaseAdapter busSection &&
                   busSection.Signal.Context is WideSignalContext sectionContext &&
                   sectionContext.SubSignalsIds.Contains(wire.Signal.Id);
        }

        /// <summary>Simulation probes that measure current or power: they sit on a net without being one of its directives.</summary>
        public static bool IsCurrentOrPowerProbe(NetItemDirectiveAdapter directiveAdapter)
        {
            if (directiveAdapter.DirectiveObject is Probe probe && probe.SchData is ISimProbe simProbe)
            {
                var probeType = simProbe.GetProbeProbeType();
                return probeType == TSimProbeType.eSimProbeTypeCurrent || probeType == TSimProbeType.eSimProbeTypePower;
            }

            return false;
        }

        /// <summary>A pin of a jumper component, which only joins two nets and drives neither.</summary>
        public static bool IsJumperPin(this PinInfo pinInfo)
        {
            return pinInfo.Value.OwnerObject?.GetComponentKind() == TComponentKind.eComponentKind_Jumper;
        }

        /// <summary>The connection an object is placed on, or an empty id for an object that is not on one.</summary>
        public static Layer2Id GetConnectionId(this CoreObject coreObject)
        {
            switch (coreObject)
            {
                case PinBase pin:
                    return pin.GetConnectionId();
                case NetLabel netLabel:
                    return netLabel.GetConnectionsIds().DefaultIfEmpty(Layer2Id.Empty).First();
                default:
                    return Layer2Id.Empty;
            }
        }

        /// <summary>The document a signal is reported on: the one of the object its name comes from, else of its first object.</summary>
        public static string DetermineDocumentPathFromSignal(SignalInfo signal)
        {
            var sourceObject = signal.FullNameInfo.SourceObject ?? signal.Objects.FirstOrDefault()?.Value ?? signal.GetPins(true).FirstOrDefault()?.Value;
            return sourceObject?.GetSchematicFilePath() ?? string.Empty;
        }

        /// <summary>The first document that one of the signals is reported on.</summary>
        public static string DetermineDocumentPathFromSignals(IEnumerable<SignalInfo> signals)
        {
            return signals.Select(DetermineDocumentPathFromSignal).FirstOrDefault(path => path.Length != 0) ?? string.Empty;
        }

        /// <summary>
        /// Compiles a schematic that belongs to no project on its own, as a one-sheet project, and
        /// gives its logical document.
        /// </summary>
        public static DocumentLogicalAdapter CreateFreeDocumentLogicalAdapter(SchematicData schematicData, ProjectData projectData,
            ProjectOptions projectOptions, IProjectContainer projectContainer)
        {
            var projectDataLogical = new ProjectDataLogical(schematicData, projectData);
            var projectStructure = new ProjectStructureBuilder(projectDataLogical.Schematics, projectOptions).Build();
            var annotations = projectContainer.Annotations;
            var hierarchies = HierarchyBuilder.Build(projectDataLogical, projectStructure, projectOptions, annotations);
            var compilationSettings = new CompilationSettings(IoCProvider.Resolve<IGlobalSettingsProvider>().GlobalSettings);
            var compiledData = new CompiledData(projectDataLogical, projectStructure, hierarchies, projectOptions, projectContainer.Variants,
                annotations, ProjectStructuresDifferences.None, projectContainer, compilationSettings);
            var projectAdapter = new FreeProjectAdapter(compiledData);
            var documentAdapter = new DocumentLogicalAdapter(Layer3Id.Create(), projectAdapter, schematicData);
            projectAdapter.SetContext(documentAdapter);
            return documentAdapter;
        }
    }
}
