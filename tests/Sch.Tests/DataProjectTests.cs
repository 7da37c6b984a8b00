/*
 * Checks the readers and writers for project-level files: the PrjPcb project file with its
 * documents, options and variants, harness definition files with nested and self-referencing
 * entries, the HTML report template, and annotation files. Each test gets a fresh temporary
 * folder, writes its input there with Write, then reads it back through the classes under test.
 * Project reading tests first install a container holding an ISchematicFeatures object in the
 * process-wide IoCProvider, before the reader is created.
 */
using System;
using System.IO;
using System.Linq;
using Autofac;
using Interop;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Data.Project.Annotation;
using Melnotro.Sch.Data.Project.Harness;
using Melnotro.Sch.Data.Project.Project;
using RT_ProductFeatureInterfaces;
using RT_Workspace;
using Xunit;

namespace Sch.Tests
{
    /// <summary>
    /// xUnit makes a new instance per test, so the constructor and Dispose create and remove one
    /// uniquely named folder for each test; the delete is recursive because tests leave files in
    /// it.
    /// </summary>
    public class DataProjectTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "SchTests" + Guid.NewGuid().ToString("N"));

        public DataProjectTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes one line per argument into the test folder, replacing any file of that name, and
        /// returns the full path.
        /// </summary>
        private string Write(string name, params string[] lines)
        {
            var path = Path.Combine(folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void ProjectFileGivesItsSheetsOptionsAndVariants()
        {
            var features = HostObject.Create<ISchematicFeatures>();
            // The features answer true here, yet the NewIndexingOfSheetSymbols option read from
            // the file is asserted false below.
            HostObject.Answer(features, "NewIndexingOfSheetSymbols", true);
            var builder = new ContainerBuilder();
            builder.RegisterInstance(features).As<ISchematicFeatures>();
            IoCProvider.SetContainer(builder.Build());
            var project = Write("Board.PrjPcb",
                "[Design]",
                "CrossRefFollowFromMainSettings=0",
                "HierarchyMode=2",
                "CurrentVariant=X",
                "[Document1]",
                "DocumentPath=Sheets\\Main.SchDoc",
                "DocumentUniqueId=MAIN",
                "ClassGenNCAutoScope=AllNets",
                "[Document2]",
                "DocumentPath=Parts.SchLib",
                "[DeviceSheet1]",
                "DocumentPath=Device.SchDoc",
                "[Parameter1]",
                "Name=Revision",
                "Value=B",
                "[DiffPairSuffix1]",
                "Positive=_P",
                "Negative=_N",
                "[Electrical Rules Check]",
                "AlternateItemFail=2",
                "MultiChannelAlternate=9",
                "Type3=1",
                "[ERC Connection Matrix]",
                "L1=NWE",
                "L2=WFN",
                "[ProjectVariant1]",
                "Description=Lite",
                "Variation1=Designator=R1|UniqueId=U1|Kind=1|AlternatePart=",
                "ParamVariation1=ParameterName=Value|VariantValue=10k",
                "ParamDesignator1=R1",
                "[End]");

            var reader = PrjPcbReader.Create(project);
            var documents = reader.GetDocumentsInfoList();
            var content = reader.Read();
            var options = content.GetProjectOptions();
            var (current, variants) = content.GetProjectVariants();

            // Only MAIN is listed; neither the SchLib document nor the device sheet appears among
            // the documents.
            Assert.Equal(new[] { "MAIN" }, documents.Select(d => d.UniqueId));
            Assert.EndsWith("Main.SchDoc", documents[0].FullPath);
            // HierarchyMode=2 reads as flattening off.
            Assert.Equal(TFlattenMode.eFM_Off, options.HierarchyMode);
            // Looking up the lower-case key revision finds the Revision parameter.
            Assert.Equal("B", options.Parameters["revision"]);
            Assert.Equal("_N", options.DiffPairSuffixes.Single().Negative);
            // AlternateItemFail=2 in the Electrical Rules Check section reads as the error level.
            Assert.Equal(TErrorLevel.eErrorLevel_Error, options.ErrorReporting.GetErrorLevelByErrorKind(TErrorKind.eError_AlternateItemFail));
            Assert.Equal(TErrorLevel.eErrorLevel_Warning, options.ErrorReporting.GetErrorLevelByErrorKind(TErrorKind.eError_DesignatorNotUniqueInPhysicalSheet_Or_NotUniqueInProject));
            Assert.Equal(TErrorLevel.eErrorLevel_NoReport, options.ErrorReporting.GetErrorLevelByErrorKind(TErrorKind.eError_AlternateItemPairFail));
            Assert.True(options.NewIndexingOfSheetSymbols == false);
            // Cell (1, 1) of the connection matrix built from the L rows reads as fatal.
            Assert.Equal(TErrorLevel.eErrorLevel_Fatal, options.ERCConnectionMatrix.ErrorLevel((TConnectionCode)1, (TConnectionCode)1));
            // Per-document options are found by the document's full path, and
            // ClassGenNCAutoScope=AllNets gives the all-nets scope.
            Assert.True(options.DocumentsOptions.GetOrDefault(documents[0].FullPath)?.NetClassAutoScope == TDocAutoNetClassScope.eDocNetClassScope_AllNets);
            // The DeviceSheet section adds document options flagged as a device sheet, although
            // that document is not in the documents list.
            Assert.True(options.DocumentsOptions.GetAll().Single(d => d.DocumentFullPath.EndsWith("Device.SchDoc")).IsDeviceSheet);
            Assert.Equal("X", current);
            Assert.Equal("Lite", variants.Single().Description);
            // Variation1 with Kind=1 reads as not fitted, and ParamVariation1 with
            // ParamDesignator1=R1 puts Value=10k on that same variation.
            var variation = variants.Single().Variations.Single();
            Assert.Equal(TVariationKind.eVariation_NotFitted, variation.Kind);
            Assert.Equal("10k", variation.Parameters["Value"]);
        }

        [Fact]
        public void SectionsThatEndTheProjectFileAreRead()
        {
            var features = HostObject.Create<ISchematicFeatures>();
            var builder = new ContainerBuilder();
            builder.RegisterInstance(features).As<ISchematicFeatures>();
            IoCProvider.SetContainer(builder.Build());
            // Each file ends inside its last section with no following header, so these check that
            // the final section is still taken in when the input runs out.
            var withDocumentLast = Write("Doc.PrjPcb", "[Design]", "CrossRefFollowFromMainSettings=0", "[Document1]", "DocumentPath=Main.SchDoc", "ClassGenNCAutoScope=AllNets");
            var withMatrixLast = Write("Erc.PrjPcb", "[Design]", "CrossRefFollowFromMainSettings=0", "[ERC Connection Matrix]", "L1=NWE", "L2=WFN");

            var documentOptions = PrjPcbReader.Create(withDocumentLast).Read().GetProjectOptions().DocumentsOptions.GetAll().Single();
            var matrix = PrjPcbReader.Create(withMatrixLast).Read().GetProjectOptions().ERCConnectionMatrix;

            Assert.EndsWith("Main.SchDoc", documentOptions.DocumentFullPath);
            Assert.Equal(TDocAutoNetClassScope.eDocNetClassScope_AllNets, documentOptions.NetClassAutoScope);
            Assert.Equal(TErrorLevel.eErrorLevel_Fatal, matrix.ErrorLevel((TConnectionCode)1, (TConnectionCode)1));
        }

        [Fact]
        public void HarnessDefinitionsSurviveWritingAndReading()
        {
            var path = Path.Combine(folder, "Board.Harness");
            var usb = new HarnessConnectorDef("USB", true);
            usb.AddEntry("DP");
            usb.AddEntry("DN");
            usb.AddEntry("dp");
            var power = new HarnessConnectorDef("Power", false);
            power.AddEntry("VCC");

            HarnessFileWriter.Write(path, new[] { usb, power });
            var read = HarnessFileReader.Read(path);

            // The writer orders definitions by name, Power before USB, and prefixes locked ones
            // with LOCKED; ahead of the name.
            Assert.Equal(new[] { "Power", "USB" }, File.ReadAllLines(path).Select(l => l.Split('=')[0].Replace("LOCKED;", "")));
            // Lookups by definition name ignore case.
            Assert.True(read["usb"].IsLocked);
            Assert.False(read["Power"].IsLocked);
            // dp is dropped as a duplicate of DP, leaving two entries in insertion order.
            Assert.Equal(new[] { "DP", "DN" }, read["USB"].Entries);
            // A missing harness file reads as an empty set rather than throwing.
            Assert.Empty(HarnessFileReader.Read(Path.Combine(folder, "missing.Harness")));
        }

        [Fact]
        public void NestedHarnessesUnwindAndCrossReferencesAreDropped()
        {
            // Bus nests Pair under the name Lane and refers back to itself through Back; Loop
            // refers only to itself.
            var path = Write("Nest.Harness",
                "Pair=P,N",
                "LOCKED;Bus={Lane:Pair},CLK,{Back:Bus}",
                "Loop={Self:Loop},X");

            var all = HarnessDefinitionsUtils.CollectHarnessDefinitions(path);
            var locked = HarnessDefinitionsUtils.CollectHarnessDefinitions(path, onlyLocked: true);

            // Unwinding expands Lane into Lane.P and Lane.N, keeps CLK and drops the cyclic Back
            // entry.
            Assert.Equal(new[] { "Lane.P", "Lane.N", "CLK" },
                all["Bus"].EntriesUnwind.Select(p => string.Join(".", p.Select(e => e.Value))));
            // The self-reference is removed from Loop's own entries, not only from the unwound
            // ones.
            Assert.Equal(new[] { "X" }, all["Loop"].Entries);
            // onlyLocked keeps just the definition written with the LOCKED; prefix.
            Assert.Equal(new[] { "Bus" }, locked.Keys);
        }

        /// <summary>
        /// Writes one line per hook, so the saved file shows the order Generate calls them in and
        /// the project path it was given.
        /// </summary>
        private sealed class Report : Melnotro.Sch.Data.Project.HTMLReport.HtmlReportBase
        {
            protected override void AddHeader() => WriteString("<html>");
            protected override void AddBody() => WriteString("<p>" + ProjectPath + "</p>");
            protected override void AddFooter() => WriteString("</html>");
        }

        [Fact]
        public void HtmlReportIsSavedBesideTheProject()
        {
            // The report reaches the client through DXP.GlobalVars, so that global is set before
            // generating.
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            var report = new Report();
            var project = Path.Combine(folder, "Board.PrjPcb");
            report.Generate(project);

            // No workspace manager is loaded to open it.
            Assert.False(report.SaveAndShow());
            // The file takes the project's name with an html extension, lies in the project's
            // folder, and is written even though showing it fails.
            Assert.Equal(new[] { "<html>", "<p>" + project + "</p>", "</html>" }, File.ReadAllLines(Path.Combine(folder, "Board.html")));
        }

        [Fact]
        public void AnnotationFileGivesDesignatorsAndSheetNumbers()
        {
            // Entries are grouped by the number after each key: index 1 has all four fields, index
            // 99 only a logical designator, and SheetNumber1 sits under Other rather than the
            // sheet number section.
            var path = Write("Board.Annotation",
                "[DesignatorManager]",
                "LogicalDesignator1=R1",
                "PhysicalDesignator1=R1_A",
                "UniqueID1=\\S1\\P1",
                "PhysicalDesignatorLocked1=1",
                "LogicalDesignator99=R9",
                "[SheetNumberManager]",
                "DocumentName0=Main.SchDoc",
                "SheetNumber0=1",
                "[Other]",
                "SheetNumber1=7");

            var annotations = AnnotationReader.Read(path);

            // Indices 1 and 99 give two designator entries, and the collection is indexed by that
            // number.
            Assert.Equal(2, annotations.DesignatorAnnotations.Count);
            Assert.Equal("R1_A", annotations.DesignatorAnnotations[1].PhysicalDesignator);
            Assert.True(annotations.DesignatorAnnotations[1].PhysicalDesignatorLocked);
            Assert.Equal("\\S1\\P1", annotations.DesignatorAnnotations[1].HierarchyPathWithPartUniqueIds);
            // Only the SheetNumberManager section contributes, so the sheet number under Other is
            // not read.
            Assert.Equal("1", annotations.SheetNumberAnnotations.Single().SheetNumber);
            // A missing annotation file reads as empty.
            Assert.True(AnnotationReader.Read(Path.Combine(folder, "none.Annotation")).IsEmpty());
        }
    }
}
