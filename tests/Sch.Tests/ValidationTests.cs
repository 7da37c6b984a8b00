/*
 * Compiles a one-sheet project whose default options are changed at two entries, then runs the
 * check engine from ProjectValidatorProvider over the compiled data and checks which findings come
 * out and at what level. Check builds the sheet from the given objects. Compile turns it into
 * compiled data, and the second Check runs the engine with the default check types, the project's
 * reporting options and matrix, and a limit of 1000. Later tests pass findings to the violation
 * manager and on to host messages, test the suppression sets built from no-ERC markers, and test
 * how findings are ranked and cut.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Basic;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Compiler;
using Melnotro.Sch.Compilation.Compiler.Settings;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Model.ConsistencyStrategy;
using Melnotro.Sch.Core.Verification;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.Data.Project.Project;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Interfaces.Verification;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using Melnotro.Sch.Validation.CheckEngine;
using Melnotro.Sch.Validation.Violations.Components;
using Melnotro.Sch.Validation.Violations.Nets;
using rt_basic;
using RT_ClientServerInterface;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;
using Xunit;
using static Sch.Tests.SchDesign;

namespace Sch.Tests
{
    /// <summary>
    /// ERC (part 063): a design compiled by part 054 is checked by the engine the schematic core's
    /// ProjectValidatorProvider loads, with the project's reporting options and connection matrix.
    /// </summary>
    public class ValidationTests
    {
        public ValidationTests()
        {
            // xUnit builds a new instance for each test, so the shared container is set again
            // before each test creates sheet objects.
            IoCProvider.SetContainer(Container);
        }

        /// <summary>
        /// The project's options rate duplicate designators as errors and, in the connection matrix,
        /// an unconnected passive pin as a warning.
        /// </summary>
        private static List<ISchViolation> Check(params ISch_BasicContainer[] objects)
        {
            var sheet = Create<SchSheet>(TObjectId.eSheet);
            foreach (var schObject in objects)
            {
                sheet.AddSchObject(schObject);
            }

            return Check(Compile(sheet));
        }

        /// <summary>
        /// The level of each finding comes from the two option sets passed here, which Compile has
        /// changed from their defaults.
        /// </summary>
        private static List<ISchViolation> Check(Melnotro.Sch.Compilation.Model.CompiledData compiledData) =>
            new ProjectValidatorProvider().GetCheckEngine().RunLimitAndOrderByRelevance(compiledData, ProjectValidator.DefaultCheckTypes,
                compiledData.ProjectOptions.ErrorReporting, compiledData.ProjectOptions.ERCConnectionMatrix, 1000).ToList();

        private static Melnotro.Sch.Compilation.Model.CompiledData Compile(SchSheet sheet)
        {
            // The schematic is built with the project's own IdGenerator, so all ids come from one
            // source.
            var project = new ProjectData(new IdGenerator(), HostObject.Create<IProjectContainer>(), "/Design/Erc.PrjPcb");
            var dataSheet = (ISchDataSheet)((IDataObjectOwner)sheet).GetDataObject();
            project.AddSchematicIfNotExists(SchematicBuilder.Build("/Design/Erc.SchDoc", dataSheet, project.IdGenerator, SchematicDataState.Complete).GetSchematicData());

            // Duplicate designators are raised to error, and a passive pin against a net label to
            // warning. The tests assert exactly these two levels.
            var options = ProjectOptions.CreateDefaultProjectOptions();
            ((ErrorReportingOptions)options.ErrorReporting).SetErrorLevel(TErrorKind.eErrDuplicateComponentDesignator, TErrorLevel.eErrorLevel_Error);
            ((ERCConnectionMatrix)options.ERCConnectionMatrix).SetErrorLevel(TConnectionCode.eConn_PinPassive, TConnectionCode.eConn_NetLabel, TErrorLevel.eErrorLevel_Warning);
            var structure = new ProjectStructureBuilder(project.Schematics, options).Build();
            var annotations = new Annotations(new AnnotationDataContainer());
            var hierarchies = HierarchyBuilder.Build(project, structure, options, annotations);
            // There are no variants and the annotations are fresh. The eighth argument is a
            // default value, and the original project provider is an empty host object.
            return ProjectCompiler.CreateCompiledData(project, structure, hierarchies, options, new List<ProjectVariant>(), annotations,
                default, HostObject.Create<IOriginalProjectProvider>(), CompilationSettings.CreateDefault());
        }

        [Fact]
        public void AnUnconnectedPinAndADuplicateDesignatorAreReportedAtTheirLevels()
        {
            // R1-1 of the first R1 is wired to R1-1 of the second; the first R1's pin 2 hangs free.
            var violations = Check(
                Component("R1", ("1", 0, 0), ("2", 0, 1000)),
                Component("R1", ("1", 1000, 0)),
                Wire(At(100, 0), At(1100, 0)));

            // The two R1 components give exactly one duplicate finding, at error level, and its
            // description names R1.
            var duplicate = Assert.Single(violations, v => v.ErrorKind == TErrorKind.eErrDuplicateComponentDesignator);
            Assert.Equal(TErrorLevel.eErrorLevel_Error, duplicate.ErrorLevel);
            Assert.Contains("R1", duplicate.Description());
            // The unconnected finding carries the sheet's path and a description that starts with
            // the pin name R1-2.
            var unconnected = Assert.Single(violations, v => v.ErrorKind == TErrorKind.UnconnectedLine);
            Assert.Equal(TErrorLevel.eErrorLevel_Warning, unconnected.ErrorLevel);
            Assert.Equal("/Design/Erc.SchDoc", unconnected.DocumentPath());
            Assert.StartsWith("Unconnected Pin R1-2 at ", unconnected.Description());
            // Nothing else may be reported, so any further check that fires on this sheet makes
            // the test fail.
            Assert.DoesNotContain(violations, v => v.ErrorKind != TErrorKind.eErrDuplicateComponentDesignator && v.ErrorKind != TErrorKind.UnconnectedLine);
        }

        [Fact]
        public void AnUnconnectedPinReachesTheHostsMessagesAtItsConnectionMatrixLevel()
        {
            // The expected message assumes that TwoResistorSheet leaves pin R1-2 free.
            var compiledData = Compile(TwoResistorSheet());
            var project = new Melnotro.Sch.Compilation.Adapters.ProjectAdapter(compiledData);
            var messages = new List<string>();
            var messagesManager = HostObject.Create<IMessagesManager>();
            // Each AddMessage call is recorded as its first two arguments joined by a space, which
            // gives text starting with "[Warning]".
            HostObject.Answer(messagesManager, "AddMessage", args => { messages.Add(args[0] + " " + args[1]); return null; });

            // Findings go to the project's violation manager first and only then are copied to the
            // host's messages manager.
            new ViolationManagerConsumer().Consume(Check(compiledData), project.ViolationManager, true);
            project.ViolationManager.PopulateMessagesManager(messagesManager, false);

            Assert.StartsWith("[Warning] Unconnected Pin R1-2 at ", Assert.Single(messages));
        }

        /// <summary>
        /// Builds a marker at the origin with the given error kinds and connection pair string. Its
        /// last argument is false here; the marker stored as suppressAll passes true.
        /// </summary>
        private static NoErc Marker(string connectionPairs, params TErrorKind[] errorKinds) =>
            new NoErc(Melnotro.Sch.Layer2Base.Design.Layer2Id.Create(), new Melnotro.Sch.Layer2Base.Design.Geometry.Point(0, 0), errorKinds, connectionPairs, false);

        [Fact]
        public void AConnectionMatrixFindingIsSuppressedByItsCodePairAndOtherFindingsByTheirKind()
        {
            // A finding for a passive pin. Its pair with a net label is what the first marker
            // below names.
            var unconnectedPin = new UnconnectedNetItem(null, null, TConnectionCode.eConn_PinPassive);
            var duplicate = new DuplicateComponentDesignator(TErrorKind.eErrDuplicateComponentDesignator, "R1", new List<Melnotro.Sch.SignalCreator.Model.IPartInfo>());

            // The pair is written either way round; listing the matrix kind itself suppresses nothing.
            Assert.True(NoErcsCollectiveInfo.Create(new[] { Marker("NetLabel_PinPassive") }).ShouldBeSuppressed(unconnectedPin));
            Assert.False(NoErcsCollectiveInfo.Create(new[] { Marker("", TErrorKind.UnconnectedLine) }).ShouldBeSuppressed(unconnectedPin));
            Assert.True(NoErcsCollectiveInfo.Create(new[] { Marker("", TErrorKind.eErrDuplicateComponentDesignator) }).ShouldBeSuppressed(duplicate));
            // An empty set suppresses nothing.
            Assert.False(NoErcsCollectiveInfo.Empty.ShouldBeSuppressed(duplicate));
        }

        [Fact]
        public void ObjectsTogetherAreSuppressedOnlyWhereEveryOneIsAndOneSuppressedLinkSuppressesAnObject()
        {
            // And suppresses a finding only when every side does, so a side without the kind, or
            // an empty side, keeps the finding. Or needs only one side.
            var duplicate = new DuplicateComponentDesignator(TErrorKind.eErrDuplicateComponentDesignator, "R1", new List<Melnotro.Sch.SignalCreator.Model.IPartInfo>());
            var marked = NoErcsCollectiveInfo.Create(new[] { Marker("", TErrorKind.eErrDuplicateComponentDesignator) });
            var other = NoErcsCollectiveInfo.Create(new[] { Marker("", TErrorKind.eDuplicateNets) });

            Assert.False(NoErcsCollectiveInfo.And(marked, other).ShouldBeSuppressed(duplicate));
            Assert.False(NoErcsCollectiveInfo.And(marked, NoErcsCollectiveInfo.Empty).ShouldBeSuppressed(duplicate));
            // A marker with no kinds and true as its last argument makes its side suppress the
            // duplicate, so And with it and marked suppresses.
            var suppressAll = NoErcsCollectiveInfo.Create(new[] { new NoErc(Melnotro.Sch.Layer2Base.Design.Layer2Id.Create(), new Melnotro.Sch.Layer2Base.Design.Geometry.Point(0, 0), new TErrorKind[0], "", true) });
            Assert.True(NoErcsCollectiveInfo.And(suppressAll, marked).ShouldBeSuppressed(duplicate));
            Assert.True(NoErcsCollectiveInfo.Or(other, marked).ShouldBeSuppressed(duplicate));
        }

        [Fact]
        public void ActiveFindingsRankAboveSuppressedOnesAndTheListIsCut()
        {
            // Builds a duplicate finding with the given level and suppressed flag. The level's
            // name is used as its text so the three findings differ.
            ISchViolation Finding(TErrorLevel level, bool suppressed) =>
                new DuplicateComponentDesignator(TErrorKind.eErrDuplicateComponentDesignator, level.ToString(), new List<Melnotro.Sch.SignalCreator.Model.IPartInfo>())
                    { ErrorLevel = level, IsSuppressed = suppressed };
            var suppressedFatal = Finding(TErrorLevel.eErrorLevel_Fatal, true);
            var warning = Finding(TErrorLevel.eErrorLevel_Warning, false);
            var error = Finding(TErrorLevel.eErrorLevel_Error, false);

            // The suppressed fatal finding ranks below both active ones and is cut by the limit of
            // 2. Error comes before warning.
            Assert.Equal(new[] { error, warning }, Checker.LimitAndOrderByRelevance(new[] { suppressedFatal, warning, error }, 2));
        }
    }
}
