using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Compiler.Settings;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Model
{
    /// <summary>
    /// The result of one compilation of a project: the inputs it was made from, and the signals
    /// (nets, wide signals, buses, harnesses) and parts that the processors added to it.
    /// </summary>
    public class CompiledData : ICompiledData
    {
        private readonly List<SignalInfo> signals = new List<SignalInfo>();
        private readonly List<SignalInfo> wideSignals = new List<SignalInfo>();
        private readonly List<SignalInfo> busSignals = new List<SignalInfo>();
        private readonly List<SignalInfo> harnessSignals = new List<SignalInfo>();
        private readonly Dictionary<string, List<IPartInfo>> parts = new Dictionary<string, List<IPartInfo>>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<Layer3Id, SignalInfo> signalsById;
        private Dictionary<string, List<SignalInfo>> signalsMap;
        private ObjectsOccurrencesCollector objectsOccurrencesCollector;
        private DifferentialPairInfosCollector differentialPairInfosCollector;

        public CompiledData(ProjectData project, ProjectStructure projectStructure, ProjectHierarchies hierarchies,
            ProjectOptions projectOptions, IReadOnlyList<ProjectVariant> projectVariants, Annotations annotations,
            ProjectStructuresDifferences projectStructuresDifferences, IOriginalProjectProvider origProjectProvider,
            ICompilationSettings compilationSettings)
        {
            Project = project;
            ProjectStructure = projectStructure;
            Hierarchies = hierarchies;
            ProjectOptions = projectOptions;
            ProjectVariants = projectVariants;
            Annotations = annotations;
            ProjectStructuresDifferences = projectStructuresDifferences;
            OrigProjectProvider = origProjectProvider;
            CompilationSettings = compilationSettings;
            DifferentialPairNameResolver = new DifferentialPairNameResolver(projectOptions.DiffPairSuffixes);
        }

        public ProjectData Project { get; }
        public ProjectStructure ProjectStructure { get; }
        public ProjectHierarchies Hierarchies { get; }
        public ProjectOptions ProjectOptions { get; }
        public IReadOnlyList<ProjectVariant> ProjectVariants { get; }
        public Annotations Annotations { get; }
        public ProjectStructuresDifferences ProjectStructuresDifferences { get; }
        public IOriginalProjectProvider OrigProjectProvider { get; }
        public ICompilationSettings CompilationSettings { get; }
        public DifferentialPairNameResolver DifferentialPairNameResolver { get; }

        /// <summary>The project version this data was compiled from.</summary>
        public int Version { get; set; }

        /// <summary>The flatten mode the project structure was built with.</summary>
        public TFlattenMode HierarchyMode => ProjectStructure.HierarchyMode;

        public void AddSignal(SignalInfo signal) => Add(signals, signal);
        public void AddWideSignal(SignalInfo signal) => Add(wideSignals, signal);
        public void AddBusSignal(SignalInfo signal) => Add(busSignals, signal);
        public void AddHarnessSignal(SignalInfo signal) => Add(harnessSignals, signal);

        /// <summary>Parts are grouped by the physical designator of their component, so the parts of one multi-part component share a key.</summary>
        public void AddPart(IPartInfo part)
        {
            string key = part.FullDesignatorInfo.ComponentPhysicalDesignator ?? string.Empty;
            if (!parts.TryGetValue(key, out var list))
            {
                parts.Add(key, list = new List<IPartInfo>());
            }

            list.Add(part);
        }

        public IReadOnlyList<SignalInfo> GetSignals() => signals;
        public IReadOnlyList<SignalInfo> GetWideSignals() => wideSignals;
        public IReadOnlyList<SignalInfo> GetBusSignals() => busSignals;
        public IReadOnlyList<SignalInfo> GetHarnessSignals() => harnessSignals;
        public IReadOnlyDictionary<string, List<IPartInfo>> GetParts() => parts;

        /// <summary>Gets a signal of any kind by its id, or null.</summary>
        public SignalInfo GetSignal(Layer3Id id)
        {
            InitIds();
            signalsById.TryGetValue(id, out var signal);
            return signal;
        }

        /// <summary>Nets and buses by their full (physical) name, case-insensitively.</summary>
        public IReadOnlyDictionary<string, List<SignalInfo>> GetSignalsMap()
        {
            if (signalsMap == null)
            {
                var map = new Dictionary<string, List<SignalInfo>>(StringComparer.OrdinalIgnoreCase);
                foreach (var signal in signals.Concat(busSignals))
                {
                    string name = signal.FullNameInfo.FullName ?? string.Empty;
                    if (!map.TryGetValue(name, out var list))
                    {
                        map.Add(name, list = new List<SignalInfo>());
                    }

                    list.Add(signal);
                }

                signalsMap = map;
            }

            return signalsMap;
        }

        /// <summary>
        /// Indexes the signals by id and the objects they reach by their schematic objects. Runs
        /// once, after every signal has been added.
        /// </summary>
        public void InitIds()
        {
            if (signalsById != null)
            {
                return;
            }

            var byId = new Dictionary<Layer3Id, SignalInfo>();
            foreach (var signal in AllSignals())
            {
                byId[signal.Id] = signal;
            }

            signalsById = byId;
        }

        public ObjectsOccurrencesCollector GetObjectsOccurrencesCollector()
        {
            return objectsOccurrencesCollector ?? (objectsOccurrencesCollector = new ObjectsOccurrencesCollector(Project, AllSignals()));
        }

        public DifferentialPairInfosCollector GetDifferentialPairInfosCollector()
        {
            return differentialPairInfosCollector;
        }

        /// <summary>
        /// Orders signals by name (alphanumerically, so "N2" comes before "N10") and the parts
        /// of each component by designator, so that the adapters are built in a stable order.
        /// </summary>
        public void SortSignalsPinsAndObjects()
        {
            var comparer = AlphaNumericComparatorFast.Instance;
            Comparison<SignalInfo> byName = (a, b) => comparer.Compare(a.FullNameInfo.FullName, b.FullNameInfo.FullName);
            signals.Sort(byName);
            wideSignals.Sort(byName);
            busSignals.Sort(byName);
            harnessSignals.Sort(byName);
            foreach (var list in parts.Values)
            {
                list.Sort((a, b) => comparer.Compare(a.FullDesignatorInfo.PartPhysicalDesignator, b.FullDesignatorInfo.PartPhysicalDesignator));
            }
        }

        /// <summary>Groups the nets that reach a differential pair directive into pairs.</summary>
        public void AnalyzeDifferentialPairs()
        {
            var collector = new DifferentialPairInfosCollector(DifferentialPairNameResolver);
            foreach (var signal in signals)
            {
                collector.AssignToDifferentialPairInfo(signal);
            }

            collector.AnalyzeDifferentialPairs();
            differentialPairInfosCollector = collector;
        }

        private IEnumerable<SignalInfo> AllSignals() => signals.Concat(wideSignals).Concat(busSignals).Concat(harnessSignals);

        private void Add(List<SignalInfo> list, SignalInfo signal)
        {
            list.Add(signal);
            signalsById = null;
            signalsMap = null;
            objectsOccurrencesCollector = null;
        }
    }
}
