/*
 * Runs one comparison request from start to finish. It creates a fresh output folder, opens
 * whichever base and current projects and documents have paths, and pairs them up. It then runs
 * the logical comparison, the physical comparison or both, as the ComparisonKind flags select.
 * Each comparison walks the document pairs, skips kinds that were not selected, and exports SVG
 * files for schematic documents, attaching their paths to that document's changes. Both reports
 * are then written to ComparisonResult.json, and the finally block closes what was opened even
 * when a step throws.
 */
using System;
using System.IO;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.LogicalChangesReport;
using Melnotro.Comparison.Matching;
using Melnotro.Comparison.Pcb;
using Melnotro.Comparison.Sch;
using Newtonsoft.Json;
using RT_ClientServerInterface;
using RT_Workspace;
using Melnotro.Comparison.Serialization;
using System.Collections.Generic;
using Melnotro.Comparison.Comparer;
using Melnotro.Comparison.Geometry;
using ChangesReport = Melnotro.Comparison.LogicalChangesReport.ChangesReport;

namespace Melnotro.Comparison.Server.Commands
{
    internal class CompareCommand
    {
        private readonly IComparisonParameters parameters;
        private readonly Contracts.Environment environment;

        public CompareCommand(IComparisonParameters parameters, Contracts.Environment environment)
        {
            this.parameters = parameters;
            this.environment = environment;
        }

        /// <summary>
        /// Shortcut to the client held by the environment, used for every open, load and close
        /// call.
        /// </summary>
        private IClient Client => environment.Client;

        public void Execute()
        {
            // This must run first, because both comparisons and WriteReport combine
            // parameters.OutputPath with their own file and folder names.
            parameters.OutputPath = CreateOutputDirectory();
            // Each side is opened or loaded only when its path is non-empty, so a document-only
            // comparison leaves both projects null and a project-only comparison leaves both
            // documents null.
            var baseProject = string.IsNullOrEmpty(parameters.BaseProjectPath) ? null : EdpHelper.OpenProject(Client, parameters.BaseProjectPath);
            var project = string.IsNullOrEmpty(parameters.ProjectPath) ? null : EdpHelper.OpenProject(Client, parameters.ProjectPath);
            var baseDocument = string.IsNullOrEmpty(parameters.BaseDocumentPath) ? null : EdpHelper.LoadDocument(Client, parameters.BaseDocumentPath);
            var document = string.IsNullOrEmpty(parameters.DocumentPath) ? null : EdpHelper.LoadDocument(Client, parameters.DocumentPath);
            try
            {
                var documentPairs = new ProjectDocumentPairs()
                {
                    BaseProject = baseProject,
                    Project = project,
                    BaseDocument = baseDocument,
                    Document = document
                };
                // Fills documentPairs.Documents, which both comparisons iterate, so it must be
                // called before either of them.
                documentPairs.BuildDocumentList();

                // ComparisonKind is tested bit by bit; with only Logical set, for example, the
                // physical report stays null and WriteReport receives null for it.
                ChangesReport logicalChangesReport = (parameters.ComparisonKind & ComparisonKind.Logical) != 0 ? ExecuteLogicalComparison(documentPairs) : null;
                IProjectChanges physicalChangesReport = (parameters.ComparisonKind & ComparisonKind.Physical) != 0 ? ExecutePhysicalComparison(documentPairs) : null;

                WriteReport(parameters.OutputPath, logicalChangesReport, physicalChangesReport);
            }
            finally
            {
                // The null-conditional sends null to CloseDocument for a document that was never
                // loaded; CloseProject receives the raw path, which may be empty.
                Client.CloseDocument(baseDocument?.DM_ServerDocument());
                Client.CloseDocument(document?.DM_ServerDocument());
                EdpHelper.CloseProject(Client, parameters.BaseProjectPath);
                EdpHelper.CloseProject(Client, parameters.ProjectPath);
            }
        }

        /// <summary>
        /// Runs LogicalComparer over all pairs at once, then exports SVG for each selected document
        /// into the LogicalChanges subfolder with the LC prefix. The resulting file paths and any
        /// extra drawn lines are attached back to the report.
        /// </summary>
        private ChangesReport ExecuteLogicalComparison(ProjectDocumentPairs documentPairs)
        {
            var comparer = new LogicalComparer(environment);
            var report = comparer.Execute(documentPairs);
            var resultPath = Path.Combine(parameters.OutputPath, "LogicalChanges");
            foreach(var docPair in documentPairs.Documents)
            {
                // A pair without a current document falls back to its base document, so the kind
                // check and the changes lookup still have a document to use.
                var doc = docPair.Document ?? docPair.BaseDocument;
                if(NeedToCompare(doc))
                {
                    var documentChanges = report.GetDocumentChanges(doc);
                    // Passes the report's net changes as well as the document changes, so the
                    // outputer can draw net-level differences.
                    var result = ExportToSvg(new OutputData
                    {
                        DocumentChanges = documentChanges,
                        NetsChanges = report.Nets,
                    }, new OutputConfig { OutputPath = resultPath, FilePrefix = "LC" });
                    // ExportToSvg returns null for any kind other than SCH, so nothing is attached
                    // for PCB documents.
                    if(result != null)
                    {
                        foreach(var output in result.OutputFiles)
                        {
                            documentChanges.AddOutputFile(output.Item1, output.Item2);
                        }

                        foreach(var line in result.AdditionalLines)
                        {
                            // Each extra line is recorded as a VirtualChanges entry of kind "Line"
                            // on the net found by its unique id path. Its text reads like "(0,10)
                            // To (50,10)" for endpoints (0,10) and (50,10).
                            var netChanges = report.FindNetChanges(line.Net.UniqueIdPath);
                            var segment = line.Line;
                            netChanges.AddItem(new VirtualChanges(line.ChangesKind, documentChanges,
                                segment.Handle,
                                $"({segment.Point1.X},{segment.Point1.Y}) To ({segment.Point2.X},{segment.Point2.Y})", "Line"));
                        }
                    }
                }
            }
            return report;
        }

        /// <summary>
        /// Compares each selected pair with a per-kind comparer that is created once and cached in
        /// the dictionary. The changes are collected into one ProjectChanges built from the two
        /// project paths, which are null when a project is absent. Difference counts are logged,
        /// and SVG files go into the PhysicalChanges subfolder with the PC prefix.
        /// </summary>
        private IProjectChanges ExecutePhysicalComparison(ProjectDocumentPairs documentPairs)
        {
            var projectChanges = new ProjectChanges(documentPairs.BaseProject?.DM_ProjectFullPath(), documentPairs.Project?.DM_ProjectFullPath());
            var resultPath = Path.Combine(parameters.OutputPath, "PhysicalChanges");
            var comparers = new Dictionary<string, IDocumentComparer>();
            environment.LogInfo("Start physical comparison...");
            foreach (var docPair in documentPairs.Documents)
            {
                var doc = docPair.Document ?? docPair.BaseDocument;
                if (NeedToCompare(doc))
                {
                    // Either side of the pair may be null, as the fallback above allows, and the
                    // comparer receives both sides unchanged.
                    var changes = GetPhysicalComparer(doc, comparers).Compare(docPair.BaseDocument, docPair.Document);
                    projectChanges.AddDocumentChanges(changes);
                    environment.LogInfo($"{doc.DM_FileName()}: {changes.DifferenceCount} differences were found");
                    var result = ExportToSvg(new OutputData
                    {
                        DocumentChanges = changes,
                    }, new OutputConfig { OutputPath = resultPath, FilePrefix = "PC" });
                    if(result != null)
                    {
                        foreach(var output in result.OutputFiles)
                        {
                            changes.AddOutputFile(output.Item1, output.Item2);
                        }
                    }
                }
            }
            environment.LogInfo("Physical comparison finished");
            return projectChanges;
        }

        /// <summary>
        /// Creates folder for storing result
        /// </summary>
        private string CreateOutputDirectory()
        {
            // The folder sits beside the project file, or beside the document when no project path
            // is set. For example, C:\Work\Board.PrjPcb gives C:\Work\ followed by a 32-hex-digit
            // folder name; the "N" format drops the hyphens, and each run gets a new folder.
            var directory = string.IsNullOrEmpty(parameters.ProjectPath) ? parameters.DocumentPath : parameters.ProjectPath;
            if (string.IsNullOrEmpty(directory))
            {
                throw new Exception("Cannot create output directory since neither project nor document set in parameters");
            }
            directory = Path.GetDirectoryName(directory);
            directory = Path.Combine(directory, Guid.NewGuid().ToString("N"));
            environment.LogInfo("Output Path: " + directory);
            Directory.CreateDirectory(directory);
            return directory;
        }


        /// <summary>
        /// Only the SCH and PCB kinds can be selected through the DocumentKind flags; any other
        /// kind is skipped by both comparisons.
        /// </summary>
        private bool NeedToCompare(IDocument document)
        {
            switch (document.DM_DocumentKind())
            {
                case "SCH": return parameters.DocumentKind.HasFlag(DocumentKind.Sch);
                case "PCB": return parameters.DocumentKind.HasFlag(DocumentKind.Pcb);
                default: return false;
            }
        }

        /// <summary>
        /// Comparers are cached by kind string within one physical comparison. A null from a
        /// factory is not cached, so the next document of that kind asks the factory again.
        /// </summary>
        private IDocumentComparer GetPhysicalComparer(IDocument document, Dictionary<string, IDocumentComparer> comparers)
        {
            var kind = document.DM_DocumentKind();
            if (comparers.TryGetValue(kind, out var comparer))
                return comparer;
            switch(kind)
            {
                case "SCH": comparer = Sch.Factory.CreateComparer(environment, parameters); break;
                case "PCB": comparer = Pcb.Factory.CreateComparer(environment, parameters); break;
                default: throw new NotImplementedException($"Comparator for {kind} not implemented");
            }
            if (comparer != null)
                comparers.Add(kind, comparer);
            return comparer;
        }

        /// <summary>
        /// A new schematic SVG outputer is created on every call, and only the DocumentKind of the
        /// changes decides whether any output happens.
        /// </summary>
        private OutputResults ExportToSvg(OutputData outputData, OutputConfig outputConfig)
        {
            switch(outputData.DocumentChanges.DocumentKind)
            {
                case "SCH": return Sch.Factory.CreateSvgOutputer(environment, parameters).Output(outputData, outputConfig);
                default: return null;
            }
        }

        /// <summary>
        /// Null reports for skipped comparison kinds are passed on to ReportSerializer together
        /// with the output path. File.CreateText replaces any existing ComparisonResult.json.
        /// </summary>
        private void WriteReport(string outputPath, ChangesReport logicalChangesReport, IProjectChanges physicalChangesReport)
        {
            var serializationObject = ReportSerializer.GetSerializationObject(outputPath, logicalChangesReport, physicalChangesReport);
            var json = JsonConvert.SerializeObject(serializationObject);
            using(StreamWriter file = File.CreateText(Path.Combine(outputPath, "ComparisonResult.json")))
            {
                file.Write(json);
            }
        }
    }
}
