/*
 * Runs the comparison plug-in's Compare command through the host's process-string runner, against
 * schematic sheets built by SchDocuments. The constructor routes every plug-in logger into the log
 * list and loads the plug-in assembly from the test folder. Workspace then registers the documents
 * a test supplies and records each project the plug-in closes. The tests check the JSON report
 * written beside the documents, the messages for refused parameters, and that fatal errors are
 * logged before being rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Interop;
using Newtonsoft.Json.Linq;
using RT_ClientServerInterface;
using RT_LoggerInterfaces;
using RT_Workspace;
using Xunit;

namespace Comparison.Tests
{
    public class CompareCommandTests
    {
        /// <summary>
        /// Server name placed in front of every process string passed to host.Run.
        /// </summary>
        private const string Server = "Melnotro.Comparison.Server";

        private readonly PluginHost host = new PluginHost();
        private readonly List<string> log = new List<string>();
        private readonly SchDocuments sch;
        private readonly List<string> closedProjects = new List<string>();

        public CompareCommandTests()
        {
            var logManager = HostObject.Create<ILogManager>();
            // Every logger the plug-in creates writes into the same log list.
            HostObject.Answer(logManager, "CreateLogger", SchDocuments.Logger(log));
            var clientApi = HostObject.Create<IClientAPI_Interface>();
            HostObject.Answer(clientApi, "GetLogManager", logManager);
            HostObject.Answer(host.Client, "GetClientAPI", clientApi);
            sch = new SchDocuments(host.Client);
            // The plug-in is loaded from the test output folder after the client API answers are
            // in place.
            host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "015_MelnotroComparison.dll"));
        }

        /// <summary>The workspace hands out the documents it was given by path.</summary>
        private void Workspace(params IDocument[] documents)
        {
            var workspace = HostObject.Create<IWorkspace>();
            // Documents are matched by exact full path; an unknown path gets null.
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", args => documents.FirstOrDefault(d => d.DM_FullPath() == (string)args[0]));
            // Records the path of each project the plug-in closes.
            HostObject.Answer(workspace, "DM_CloseProject", args => { closedProjects.Add((string)args[0]); return null; });
            // Only the WorkspaceManager server reports as started.
            HostObject.Answer(host.Client, "StartServer", args => (string)args[0] == "WorkspaceManager");
            HostObject.Answer(host.Client, "GetDXPWorkspace", workspace);
        }

        [Fact]
        public void ComparingTwoSheetsWritesComparisonResultJsonWithTheChanges()
        {
            var folder = SchDocuments.NewFolder();
            var basePath = Path.Combine(folder, "Base.SchDoc");
            var path = Path.Combine(folder, "Target.SchDoc");
            Workspace(sch.Sheet(basePath, SchDocuments.Component("C1", "10k"), SchDocuments.NetLabel("N1", "VCC", 100)),
                sch.Sheet(path, SchDocuments.Component("C1", "22k"), SchDocuments.NetLabel("N2", "GND", 200)));

            // Parameters are separated by |. ComparisonKind=Physical keeps the run to physical
            // changes, which is why LogicalChanges is null in the report.
            host.Run($"{Server}:Compare(BaseDocumentPath={basePath}|DocumentPath={path}|ComparisonKind=Physical)");

            // The run creates exactly one subfolder, named with 32 lowercase hex digits, and
            // writes ComparisonResult.json into it.
            var output = Directory.GetDirectories(folder).Single();
            Assert.Matches("^[0-9a-f]{32}$", Path.GetFileName(output));
            var report = JObject.Parse(File.ReadAllText(Path.Combine(output, "ComparisonResult.json")));
            Assert.Equal(JTokenType.Null, report["LogicalChanges"].Type);
            var document = report["PhysicalChanges"]["Documents"].Single();
            var kinds = document["Items"].ToDictionary(o => (string)o["Id"], o => (string)o["ModificationKind"]);
            // C1 is on both sheets with 10k changed to 22k, so it is Updated. N1 is only on the
            // base and N2 only on the target.
            Assert.Equal(new Dictionary<string, string> { ["C1"] = "Updated", ["N1"] = "Removed", ["N2"] = "Added" }, kinds);
            // The SVG output path is stored relative to the documents' folder, starting with the
            // run's subfolder name.
            Assert.Equal(Path.Combine(Path.GetFileName(output), "PhysicalChanges", "Svg", "PC.Target.SchDoc.svg"), (string)document["Outputs"].Single()["FilePath"]);
        }

        [Fact]
        public void LogicalComparisonNeedsTheHostsRunnerAndStillClosesWhatItOpened()
        {
            var folder = SchDocuments.NewFolder();
            var basePath = Path.Combine(folder, "Base.SchDoc");
            var path = Path.Combine(folder, "Target.SchDoc");
            Workspace(sch.Sheet(basePath), sch.Sheet(path));

            // Without ComparisonKind the logical comparison runs and throws TypeLoadException
            // here; ThrowsAny also accepts derived exception types.
            var error = Assert.ThrowsAny<TypeLoadException>(() => host.Run($"{Server}:Compare(BaseDocumentPath={basePath}|DocumentPath={path})"));

            // The error is still logged as fatal. Both opened sheets are closed, and a project
            // with an empty path is closed twice.
            Assert.Contains("Fatal: " + error.Message, log);
            Assert.Equal(2, sch.Closed);
            Assert.Equal(new string[] { "", "" }, closedProjects);
        }

        [Fact]
        public void EmptyParametersAreLoggedAsFatalAndRethrown()
        {
            // With no parameters at all the command throws ArgumentNullException, and that fatal
            // line is the only log entry.
            var error = Assert.Throws<ArgumentNullException>(() => host.Run($"{Server}:Compare()"));

            Assert.Equal("Fatal: " + error.Message, log.Single());
        }

        [Theory]
        [InlineData("DocumentPath=/b.SchDoc", "You must set either project or document path to start comparison")]
        [InlineData("BaseDocumentPath=/a.SchDoc|DocumentPath=/A.SCHDOC", "You cannot compare the same documents")]
        [InlineData("BaseProjectPath=/p.PrjPcb|ProjectPath=/P.prjpcb", "You cannot compare the same projects")]
        public void ParametersThatNameNothingToCompareAreRefused(string parameters, string message)
        {
            // Refusals are thrown as ArgumentException with exactly these messages. In the second
            // and third cases the paths differ only in letter case, yet count as the same.
            var error = Assert.Throws<ArgumentException>(() => host.Run($"{Server}:Compare({parameters})"));

            Assert.Equal(message, error.Message);
        }

        [Fact]
        public void OnlyTheKindsOfDocumentAskedForAreCompared()
        {
            var folder = SchDocuments.NewFolder();
            var basePath = Path.Combine(folder, "Base.SchDoc");
            var path = Path.Combine(folder, "Target.SchDoc");
            Workspace(sch.Sheet(basePath, SchDocuments.NetLabel("N1", "VCC", 100)), sch.Sheet(path));

            // Only Pcb and Foo are asked for, so the schematic sheets are skipped: the report
            // lists no documents and nothing is saved.
            host.Run($"{Server}:Compare(BaseDocumentPath={basePath}|DocumentPath={path}|ComparisonKind=Physical|DocumentKind=Pcb,Foo)");

            // Subfolders are searched because the run's folder name is random.
            var report = JObject.Parse(File.ReadAllText(Directory.GetFiles(folder, "ComparisonResult.json", SearchOption.AllDirectories).Single()));
            Assert.Empty(report["PhysicalChanges"]["Documents"]);
            Assert.Empty(sch.Saved);
        }
    }
}
