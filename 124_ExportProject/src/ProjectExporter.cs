/*
 * Exports a compiled design project as a set of documents passed to an export client, then asks
 * the client to finish and returns the path it reports. Export drives the run: it compiles the
 * project if needed and collects the schematic and PCB documents with their parent and child sheet
 * links. It emits an ERC report when the project has violations. For each document it then reuses
 * a JSON-cached model or builds a fresh one, feeding ports, sheet links and searchable text into
 * one shared DictionaryDocument. After the loop it orders the document list, appends the
 * dictionary and variant documents, exports 3D data for the boards and sends the project summary.
 * The schematicDocuments map is shared by document collection and export, so each schematic path
 * is loaded once per exporter.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;

using DXP;
using EDP;
using PCB;
using SCH;

using ExportProject.Project;
using ExportProject.Utils;
using ExportProject.Dictionary.Dto;
using DocumentDetails = ExportProject.Project.DocumentDetails;
using ExportProject.Sch;
using ExportProject.PCB;
using ExportProject.Variant;
using ExportProject.Variant.Dto;
using ExportProject.Drc;
using ExportProject.Erc;
using ExportProject.Model3D.Dto;
using ExportProject.Sch.Dto;
using ExportProject.Sch.Dto.WiringObjects;
using ExportProject.Client;
using PcbDocument = ExportProject.PCB.Dto.PcbDocument;

namespace ExportProject
{
    public class ProjectExporter
    {
        private readonly IProject project;
        private readonly IExporterClient exportClient;
        private readonly ISch_ServerInterface schematicServer;
        private readonly IPCB_ServerInterface pcbServer;
        private readonly IWorkspace workspace;
        /// <summary>
        /// Start of the overall run, supplied by the caller; both timing log lines in Export
        /// measure from this value rather than from the moment Export is called.
        /// </summary>
        private readonly DateTime startTime;
        /// <summary>
        /// Loaded schematic documents keyed by full path with the default case-sensitive comparer,
        /// filled only by GetSchematicDocument; it lives as long as the exporter, so a second
        /// Export call reuses the documents already loaded.
        /// </summary>
        private readonly Dictionary<string, ISch_Document> schematicDocuments = new Dictionary<string, ISch_Document>();

        /// <summary>
        /// Only stores its collaborators; no server or client call happens until Export runs.
        /// </summary>
        public ProjectExporter(IExporterClient exportClient, IProject project, ISch_ServerInterface schematicServer,
            IPCB_ServerInterface pcbServer, IWorkspace workspace, DateTime startTime)
        {
            this.exportClient = exportClient;
            this.project = project;
            this.schematicServer = schematicServer;
            this.pcbServer = pcbServer;
            this.workspace = workspace;
            this.startTime = startTime;
        }

        /// <summary>
        /// Runs one full export and returns the path given back by exportClient.Finish. When path
        /// is null, the output directory becomes the folder of the last SCH or PCB document
        /// processed, or an empty string if there was none. getBoardFunc maps a PCB full path to
        /// its board and is used both for the board model and for the DRC report.
        /// </summary>
        public string Export(string path, string projectName, Func<string, IPCB_Board> getBoardFunc)
        {
            exportClient.Cleanup();
            var dictDocument = new DictionaryDocument();
            var schematicExporter = new SchematicExporter(schematicServer.GetState_FontManager());
            var pcbExporter = new PCBExporter(pcbServer.PCBGeometryMaker(), pcbServer.GetParametersFactory(), pcbServer.GetState_SystemOptions());
            // Fallback output directory; each processed document overwrites it below, so with a
            // null path the last document's folder wins.
            string exportDir = path ?? string.Empty;
            var documentDetails = new List<DocumentDetails>();

            // Compiling first means the violation count checked below and the documents read
            // afterward come from a compiled project.
            if (project.DM_NeedsCompile())
            {
                project.DM_Compile();
            }

            // Builds details and child links for every SCH and PCB document before any export,
            // because ProcessDocument needs the complete name map to resolve sheet symbols that
            // point at documents processed later.
            var docsData = CollectDocuments();

            var jsonCache = new JsonCache();
            // Board document Id to PCB full path, read by ExportGraphiteFiles after the loop.
            var model3dDocuments = new Dictionary<string, string>();
            // Part render order keyed by a backslash plus the part UniqueId, where the first
            // occurrence wins; handed to the variant exporter.
            var partRenderOrder = new Dictionary<string, int>();
            // Server documents opened for schematics, keyed by exported document Id; PCB server
            // documents are closed inside the loop instead.
            var openedDocuments = new Dictionary<string, IServerDocument>();

            // The ERC report is created only when the compiled project has violations, and its
            // details are added before any SCH or PCB entry; where it ends up after the sort
            // depends on its SourceDocumentIndex.
            if (project.DM_ViolationCount() > 0)
            {
                documentDetails.Add(ExportERC(docsData.DocPath2Details.Values.ToList()));
            }

            var client = GlobalVars.Client;
            foreach (IDocument doc in docsData.LogicalDocuments)
            {
                DocumentDetails docDetails;
                // LogicalDocuments holds only documents that CollectDocuments registered under
                // their path, so this case-insensitive lookup matches the same entry.
                if (docsData.DocPath2Details.TryGetValue(doc.DM_FullPath(), out docDetails))
                {
                    string fullPath = doc.DM_FullPath();
                    switch (docDetails.Type)
                    {
                        case "SCH":
                        {
                            documentDetails.Add(docDetails);
                            var iSchDoc = GetSchematicDocument(fullPath);
                            var serverDoc = client.OpenDocument("SCH", fullPath);
                            doc.DM_ScrapCompile(true);
                            // Cache lookup keyed by path and the loaded sheet's UniqueId; the 15
                            // here, in the Put below and in SchematicModelVersion is the same
                            // value.
                            SchematicDocument cachedSchematicDocument = jsonCache.Get<SchematicDocument>(fullPath, iSchDoc.GetState_UniqueId(), 15, !project.DM_NeedsCompile());
                            if (cachedSchematicDocument == null)
                            {
                                Logger.Debug("Exporting SCH " + doc.DM_FileName() + " from SchDoc");
                                // The project's document ID is kept when present; only a null one
                                // falls back to the sheet's own UniqueId.
                                if (docDetails.UniqueId == null)
                                {
                                    docDetails.UniqueId = iSchDoc.GetState_UniqueId();
                                }
                                cachedSchematicDocument = schematicExporter.ExportSchematic(doc, iSchDoc, !project.DM_NeedsCompile());
                                // Ids are fresh on every run, so they are written onto the model
                                // before caching and reassigned on a cache hit below; UniqueId and
                                // Name are set only on a fresh export, so a cached model keeps the
                                // values stored with it.
                                cachedSchematicDocument.Id = docDetails.Id;
                                cachedSchematicDocument.UniqueId = docDetails.UniqueId;
                                cachedSchematicDocument.Name = docDetails.Name;
                                jsonCache.Put(fullPath, iSchDoc.GetState_UniqueId(), cachedSchematicDocument, 15, !project.DM_NeedsCompile());
                            }
                            else
                            {
                                cachedSchematicDocument.Id = docDetails.Id;
                                Logger.Debug("Exporting SCH " + doc.DM_FileName() + " from cache");
                            }

                            // Records each part's render order once; if a part with UniqueId X
                            // appears on two sheets, only the first sheet's order is stored under
                            // the key \X.
                            cachedSchematicDocument.Parts.ForEach(part =>
                            {
                                string key = @"\" + part.UniqueId;
                                if (!partRenderOrder.ContainsKey(key))
                                {
                                    partRenderOrder.Add(key, part.RenderOrder);
                                }
                            });

                            // Runs after the Id is set, because it writes document.Id into port,
                            // connector and sheet entry records and resolves sheet symbols against
                            // the name map.
                            ProcessDocument(cachedSchematicDocument, dictDocument, docsData.DocName2Details);
                            BuildSearchDictionary(cachedSchematicDocument, dictDocument);
                            exportClient.CreateDocument(cachedSchematicDocument);
                            exportDir = path ?? Path.GetDirectoryName(fullPath);
                            // Add throws on a repeated Id; Ids come from CollectDocuments, which
                            // makes one per registered document.
                            openedDocuments.Add(cachedSchematicDocument.Id, serverDoc);
                            break;
                        }

                        case "PCB":
                        {
                            var serverDoc = client.OpenDocument("PCB", fullPath);
                            documentDetails.Add(docDetails);
                            // The board comes from the caller's function rather than from the PCB
                            // server; the same function is passed on to the DRC export.
                            var iPcbDoc = getBoardFunc.Invoke(doc.DM_FullPath());
                            // The PCB cache uses version 10, the same value as PcbModelVersion.
                            var cachedPcbDocument = jsonCache.Get<PcbDocument>(fullPath, iPcbDoc.GetState_UniqueId(), 10, !project.DM_NeedsCompile());
                            if (cachedPcbDocument == null)
                            {
                                Logger.Debug("Exporting PCB " + doc.DM_FileName() + " from PcbDoc");
                                if (docDetails.UniqueId == null)
                                {
                                    docDetails.UniqueId = iPcbDoc.GetState_UniqueId();
                                }

                                // Export can return null; then nothing is cached, no search values
                                // or document are created and the board is left out of the 3D
                                // export, but DRC still runs.
                                cachedPcbDocument = pcbExporter.Export(iPcbDoc);
                                if (cachedPcbDocument != null)
                                {
                                    cachedPcbDocument.Id = docDetails.Id;
                                    cachedPcbDocument.UniqueId = docDetails.UniqueId;
                                    cachedPcbDocument.Name = docDetails.Name;
                                    jsonCache.Put(fullPath, iPcbDoc.GetState_UniqueId(), cachedPcbDocument, 10, !project.DM_NeedsCompile());
                                }
                            }
                            else
                            {
                                cachedPcbDocument.Id = docDetails.Id;
                                Logger.Info("Exporting PCB " + doc.DM_FileName() + " from cache");
                            }

                            if (cachedPcbDocument != null)
                            {
                                BuildSearchDictionary(cachedPcbDocument, dictDocument);
                                exportClient.CreateDocument(cachedPcbDocument);
                                model3dDocuments.Add(cachedPcbDocument.Id, fullPath);
                            }
                            // The DRC report details, if any, are appended right after this
                            // board's details.
                            ExportDRC(doc, docDetails, documentDetails, getBoardFunc);
                            // OpenDocument can yield null, so the close is guarded; schematic
                            // server documents are not closed in this loop.
                            if (serverDoc != null)
                            {
                                client.CloseDocument(serverDoc);
                            }
                            exportDir = path ?? Path.GetDirectoryName(fullPath);
                            break;
                        }
                    }
                }
            }

            // Documents that no sheet references as a child come first (false sorts before true),
            // then child documents; within each group the order is by ascending
            // SourceDocumentIndex. For example, a top sheet with index 2 and its child with index
            // 0 end up as top first, child second.
            var docWithParent = docsData.DocWithParent;
            documentDetails.Sort((t1, t2) =>
            {
                int compare = docWithParent.Contains(t1.Id).CompareTo(docWithParent.Contains(t2.Id));
                return compare == 0 ? t1.SourceDocumentIndex - t2.SourceDocumentIndex : compare;
            });
            // The dictionary is appended after sorting, once every ProcessDocument and
            // BuildSearchDictionary call has run, so it is created with all of its entries.
            documentDetails.Add(ExportDictionaryDocument(dictDocument));
            // Variant details are appended after the dictionary inside ExportVariants;
            // NextRenderOrder is passed as a delegate, so the variant exporter calls it for values
            // later rather than receiving one fixed number.
            var variantDocumentDetails = ExportVariants(documentDetails, schematicServer, schematicExporter.NextRenderOrder, jsonCache, partRenderOrder);
            Logger.Info($"Web Review data exported in {DateTime.Now - startTime:g}");
            var svgDetails = new SvgDetails();
            var pcb3dDocumentDetails = ExportGraphiteFiles(model3dDocuments);
            exportClient.CreateProject(PrepareProjectDetails(projectName, documentDetails, svgDetails, pcb3dDocumentDetails, variantDocumentDetails));
            // Finish receives the chosen directory, and the path it returns is the method's
            // result.
            string zipPath = exportClient.Finish(exportDir);
            var endTime = DateTime.Now;
            Logger.Info($"Project exported in {endTime - startTime:g} finished at: {endTime:HH:mm:ss tt zz}");
            return zipPath;
        }

        /// <summary>
        /// ModelVersion is the largest of the four listed SCH, PCB, dictionary and DRC versions,
        /// which is 15 here; a null managed project GUID is replaced by a freshly generated id.
        /// </summary>
        private ProjectDetails PrepareProjectDetails(string projectName, List<DocumentDetails> documents,
            SvgDetails svgDetails, Pcb3dDocumentDetails pcb3DDocumentDetails, VariantDocumentDetails variantDocumentDetails)
        {
            return new ProjectDetails
            {
                ManagedProjectId = project.DM_ManagedProjectGUID() ?? IdUtils.GenerateId(),
                Name = projectName,
                Documents = documents,
                SchematicModelVersion = 15,
                PcbModelVersion = 10,
                DictionaryModelVersion = 7,
                DrcModelVersion = 11,
                VariantModelVersion = 2,
                SvgDetails = svgDetails,
                Pcb3DDocumentDetails = pcb3DDocumentDetails,
                VariantDocumentDetails = variantDocumentDetails,
                ModelVersion = new[]
                {
                    15, 10, 7, 11,
                }.Max()
            };
        }

        /// <summary>
        /// Loads a schematic by path at most once per exporter; a null result is stored as well, so
        /// a path that failed to load is not retried. Called for every collected document, PCB
        /// paths included, through FindChildrenDocumentNames.
        /// </summary>
        private ISch_Document GetSchematicDocument(string fullPath)
        {
            ISch_Document document = null;
            if (!schematicDocuments.TryGetValue(fullPath, out document))
            {
                document = schematicServer.LoadSchDocumentByPath(fullPath);
                schematicDocuments.Add(fullPath, document);
            }
            return document;
        }

        /// <summary>
        /// For each board recorded during the loop, writes 3D data under the client's output path
        /// and stores the result under the board document Id; with no boards, nothing is added and
        /// only the log lines run.
        /// </summary>
        private Pcb3dDocumentDetails ExportGraphiteFiles(Dictionary<string, string> model3DSourceFiles)
        {
            var result = new Pcb3dDocumentDetails();
            var start = DateTime.Now;
            Logger.Info("Exporting graphite data");
            foreach (var model3DSourceFile in model3DSourceFiles)
            {
                Logger.Debug("Exporting board - " + model3DSourceFile.Value);
                result.GraphiteFiles.Add(model3DSourceFile.Key,
                    ExportProject.Model3D.Model3dExporter.Export3dModel(model3DSourceFile.Value, exportClient.GetPath(), pcbServer));
            }
            Logger.Info($"Graphite data exported in {DateTime.Now - start:g}");
            return result;
        }

        /// <summary>
        /// Returns before creating any document when the project has no variants. Otherwise it
        /// creates a placeholder "[No Variations]" document with Order 0, then one document per
        /// project variant with Order 1, 2 and so on, and appends each details entry to documents.
        /// </summary>
        private VariantDocumentDetails ExportVariants(List<DocumentDetails> documents, ISch_ServerInterface server,
            Func<int> renderOrderFunc, JsonCache cache, Dictionary<string, int> partsRenderOrder)
        {
            VariantDocumentDetails result = new VariantDocumentDetails();
            int projectVariantCount = project.DM_ProjectVariantCount();
            if (projectVariantCount == 0)
            {
                return result;
            }
            VariantExporter variantExporter = new VariantExporter(server, renderOrderFunc, partsRenderOrder, project);
            int order = 0;
            ProjectVariant defaultVariant = new ProjectVariant
            {
                Id = IdUtils.GenerateId(),
                Name = "[No Variations]",
                UniqueId = "No_Variant_Unique_Id",
                ComponentVariations = new List<ComponentVariation>(),
                Order = order++
            };
            exportClient.CreateDocument(defaultVariant);
            DocumentDetails defaultVariantDetails = new DocumentDetails
            {
                Id = defaultVariant.Id,
                Type = defaultVariant.Type,
                UniqueId = defaultVariant.UniqueId,
                Name = defaultVariant.Name,
                ChildIds = new List<string>()
            };
            documents.Add(defaultVariantDetails);
            for (int i = 0; i < projectVariantCount; i++)
            {
                IProjectVariant projectVariant = project.DM_ProjectVariants(i);
                DirectoryInfo parentDir = Directory.GetParent(project.DM_ProjectFullPath());
                // The cache key joins the variant UniqueId and its description, so a changed
                // description misses the cache; entries are stored under the project folder with
                // version 2, the same value as VariantModelVersion.
                string cacheKey = projectVariant.DM_UniqueId() + projectVariant.DM_Description();
                ProjectVariant exportedVariant = cache.Get<ProjectVariant>(parentDir.ToString(), cacheKey, 2, !project.DM_NeedsCompile());
                if (exportedVariant == null)
                {
                    Logger.Info($"Exporting Variant {projectVariant.DM_Description()} from variant document");
                    exportedVariant = variantExporter.ExportVariant(projectVariant);
                }
                else
                {
                    Logger.Info($"Exporting Variant {projectVariant.DM_Description()} from cache");
                }
                // Order is reassigned after a cache hit too, so the stored value never decides the
                // position.
                exportedVariant.Order = order++;
                exportClient.CreateDocument(exportedVariant);
                DocumentDetails projectVariantDetails = new DocumentDetails
                {
                    Id = exportedVariant.Id,
                    Type = exportedVariant.Type,
                    UniqueId = exportedVariant.UniqueId,
                    Name = projectVariant.DM_Description(),
                    ChildIds = new List<string>()
                };
                documents.Add(projectVariantDetails);
                // Put runs on cache hits as well as on fresh exports, rewriting the entry with the
                // current Order.
                cache.Put(parentDir.ToString(), cacheKey, exportedVariant, 2, !project.DM_NeedsCompile());
            }
            return result;
        }

        /// <summary>
        /// A null from DrcExporter adds nothing. Otherwise the report gets a fresh Id and a
        /// UniqueId and name built from the board's file name: a board named Main.PcbDoc gives
        /// Main.PcbDoc_DRC_UNIQUE_ID and Main.PcbDoc - DRC REPORT.
        /// </summary>
        private void ExportDRC(IDocument doc, DocumentDetails documentDetails, List<DocumentDetails> documents, Func<string, IPCB_Board> getBoardFunc)
        {
            var reportDocument = new DrcExporter().Export(doc, documentDetails.Id, getBoardFunc);
            if (reportDocument != null)
            {
                var drcDocDetails = new DocumentDetails
                {
                    Id = IdUtils.GenerateId(),
                    Type = reportDocument.Type,
                    UniqueId = documentDetails.Name + "_DRC_UNIQUE_ID",
                    Name = documentDetails.Name + " - DRC REPORT",
                    ChildIds = new List<string>()
                };
                documents.Add(drcDocDetails);

                reportDocument.Id = drcDocDetails.Id;
                reportDocument.UniqueId = drcDocDetails.UniqueId;
                reportDocument.Name = drcDocDetails.Name;
                exportClient.CreateDocument(reportDocument);
            }
        }

        /// <summary>
        /// Builds the single project-wide ERC report from all collected document details, with a
        /// fixed UniqueId and name, and creates it at once; the caller places the returned details
        /// in the document list.
        /// </summary>
        private DocumentDetails ExportERC(List<DocumentDetails> documents)
        {
            var reportDocument = new ErcExporter().Export(project, documents);
            var ercDocDetails = new DocumentDetails
            {
                Id = IdUtils.GenerateId(),
                Type = reportDocument.Type,
                UniqueId = "ERC_UNIQUE_ID",
                Name = "ERC REPORT",
                ChildIds = new List<string>()
            };

            reportDocument.Id = ercDocDetails.Id;
            reportDocument.UniqueId = ercDocDetails.UniqueId;
            reportDocument.Name = ercDocDetails.Name;
            exportClient.CreateDocument(reportDocument);
            return ercDocDetails;
        }

        /// <summary>
        /// Walks the project's logical documents in index order and keeps only SCH and PCB kinds,
        /// loading each one and giving it a fresh Id. DocPath2Details.Add throws if two documents
        /// share a path, ignoring case. For duplicate file names only the first document stays in
        /// DocName2Details, so sheet links by name resolve to it.
        /// </summary>
        private DocumentsData CollectDocuments()
        {
            var result = new DocumentsData();
            int count = project.DM_LogicalDocumentCount();
            for (var i = 0; i < count; i++)
            {
                var document = project.DM_LogicalDocuments(i);
                string documentKind = document.DM_DocumentKind();

                if (documentKind == "SCH" || documentKind == "PCB")
                {
                    string fullPath = document.DM_FullPath();
                    document.DM_LoadDocument();

                    var docDetails = new DocumentDetails
                    {
                        Id = IdUtils.GenerateId(),
                        UniqueId = document.DM_DocumentID(),
                        Name = document.DM_FileName(),
                        Type = documentKind,
                        ChildIds = new List<string>(),
                        IsDeviceSheet = workspace.DM_IsReferencedAsDeviceSheet(fullPath),
                        SourceDocumentIndex = project.DM_IndexOfSourceDocument(fullPath)
                    };

                    result.LogicalDocuments.Add(document);
                    result.DocPath2Details.Add(fullPath, docDetails);
                    if (!result.DocName2Details.ContainsKey(docDetails.Name))
                    {
                        result.DocName2Details.Add(docDetails.Name, docDetails);
                    }
                }
            }
            // Child links need the complete name map, so they are resolved only after every
            // document is registered.
            CollectChildIds(result);
            return result;
        }

        /// <summary>
        /// For each document, turns the referenced sheet file names into child Ids ordered by
        /// SourceDocumentIndex and marks each child in DocWithParent. A child referenced by several
        /// sheet symbols is kept once, because the (index, Id) tuples compare by value. Names with
        /// no matching document are dropped.
        /// </summary>
        private void CollectChildIds(DocumentsData docData)
        {
            foreach (var document in docData.LogicalDocuments)
            {
                var children = new List<Tuple<int, string>>();
                var details = docData.DocPath2Details[document.DM_FullPath()];
                FindChildrenDocumentNames(document).ForEach(childName =>
                {
                    DocumentDetails childDocDetails;
                    if (docData.DocName2Details.TryGetValue(childName, out childDocDetails))
                    {
                        docData.DocWithParent.Add(childDocDetails.Id);
                        var tuple = Tuple.Create(childDocDetails.SourceDocumentIndex, childDocDetails.Id);
                        if (!children.Contains(tuple))
                        {
                            children.Add(tuple);
                        }
                    }
                });
                // Example: children with indices 5 and 1 produce ChildIds in the order index 1,
                // then index 5.
                details.ChildIds = children.OrderBy(v => v.Item1).Select(v => v.Item2).ToList();
            }
        }

        /// <summary>
        /// Collects the text of every object of kind 31 in the sheet, read as ISch_SheetFileName; a
        /// path with no loaded schematic yields an empty list.
        /// </summary>
        private List<string> FindChildrenDocumentNames(IDocument document)
        {
            List<string> result = new List<string>();

            var schDoc = GetSchematicDocument(document.DM_FullPath());
            if (schDoc == null)
            {
                return result;
            }

            var iterator = schDoc.SchIterator_Create();
            TObjectSet oSet = new TObjectSet {(TObjectId)31};
            iterator.AddFilter_ObjectSet(oSet);

            ISch_BasicContainer schObject = iterator.FirstSchObject();
            while (schObject != null)
            {
                string fileName = (schObject as ISch_SheetFileName).GetState_Text();
                if (fileName != null)
                {
                    // Names without the schematic extension get .SchDoc appended so they match the
                    // DM_FileName keys: Power becomes Power.SchDoc, while Power.SCHDOC is kept as
                    // it is, and the later lookup ignores case.
                    if (!fileName.ToLower().EndsWith(".schdoc"))
                    {
                        fileName += ".SchDoc";
                    }
                    result.Add(fileName);
                }
                schObject = iterator.NextSchObject();
            }
            // The iterator created by SchIterator_Create is released through the same document
            // once the walk ends.
            schDoc.SchIterator_Destroy(ref iterator);
            return result;
        }

        /// <summary>
        /// Registers ports and cross-sheet connectors in the dictionary under their net name with
        /// this document's Id, registers harness entries under their connector type, and points
        /// each sheet symbol at the document it names.
        /// </summary>
        private void ProcessDocument(SchematicDocument document, DictionaryDocument dictDocument, Dictionary<string, DocumentDetails> docName2Details)
        {
            foreach (var wiringObject in document.WiringObjects)
            {
                if (wiringObject is Port)
                {
                    var port = (Port)wiringObject;
                    dictDocument.AddPort(port.NetName.Value, document.Id, port.Id);
                }
                else if (wiringObject is CrossSheetConnector)
                {
                    var csc = (CrossSheetConnector)wiringObject;
                    dictDocument.AddCrossSheetConnector(csc.NetName.Text, document.Id, csc.Id);
                }
                else if (wiringObject is HarnessConnector)
                {
                    var harnessConnector = (HarnessConnector)wiringObject;
                    foreach (var entry in harnessConnector.HarnessEntries)
                    {
                        // Harness entries are registered by connector type and entry text only,
                        // with no document or object Id.
                        dictDocument.AddHarnessEntry(harnessConnector.ConnectorType.Text, entry.Text);
                    }
                }
            }
            
            foreach (var sheetSymbol in document.SheetSymbols)
            {
                string fileName = sheetSymbol.FileName.Text;
                DocumentDetails docDetails;
                // The exact file name is tried first, then the name with .SchDoc appended, so
                // Power matches a document named Power.SchDoc. With no match the symbol gets an
                // empty DocumentId, which also overwrites any value loaded from cache.
                if (docName2Details.TryGetValue(fileName, out docDetails) || docName2Details.TryGetValue(fileName + ".SchDoc", out docDetails))
                {
                    sheetSymbol.DocumentId = docDetails.Id;
                }
                else
                {
                    sheetSymbol.DocumentId = string.Empty;
                }
                
                foreach (var entry in sheetSymbol.SheetEntries)
                {
                    dictDocument.AddSheetEntry(entry.Name, document.Id, entry.Id);
                }
            }
        }

        /// <summary>
        /// Adds every searchable text of a schematic model under this document's Id, then re-sorts
        /// the search lists of all documents by text, ignoring case.
        /// </summary>
        private void BuildSearchDictionary(SchematicDocument document, DictionaryDocument dict)
        {
            // File (Documents)
            dict.AddSearchValue(document.Id, document.Id, document.Name, SearchValueType.File);

            // Component (designator/value), Properties
            document.Parts.ForEach(part =>
            {
                dict.AddSearchValue(document.Id, part.Id, part.Designator.Text, SearchValueType.Part);
                part.Properties.ForEach(prop => dict.AddSearchValue(document.Id, part.Id, $"{prop.Name} = {prop.Value}", SearchValueType.Property));
                part.Pins.ForEach(pin =>
                {
                    // Part U1 with pin designator 3 named VCC gives U1.3 - VCC; a pin with no
                    // name, or one whose name equals its designator, gives just U1.3.
                    string searchValue = $"{part.Designator.Text}.{pin.Designator.Text}{(pin.Name == null || pin.Designator.Text.Equals(pin.Name.Text) ? "" : " - " + pin.Name.Text)}";
                    dict.AddSearchValue(document.Id, pin.Id, searchValue, SearchValueType.Pin);
                });
                // The part is added a second time, under its physical designator.
                dict.AddSearchValue(document.Id, part.Id, part.PhysicalDesignator, SearchValueType.Part);
            });

            // Sheet symbol (designators, sheet entries)
            document.SheetSymbols.ForEach(symbol =>
            {
                dict.AddSearchValue(document.Id, symbol.Id, symbol.Name.Text, SearchValueType.SheetSymbol);
                symbol.SheetEntries.ForEach(entry => dict.AddSearchValue(document.Id, entry.Id, entry.Label.Text, SearchValueType.SheetEntry));
            });

            // Net (name, labels, harness)
            document.WiringObjects.ForEach(obj =>
            {
                if (obj is Net)
                {
                    var net = (Net)obj;
                    // Harness takes precedence over bus, so a net flagged as both is typed
                    // SignalHarness.
                    string type = net.IsHarness ? SearchValueType.SignalHarness : net.IsBus
                        ? SearchValueType.Bus
                        : SearchValueType.Net;
                    dict.AddSearchValue(document.Id, net.Id, net.Name, type);
                    // Only the first net label is added; further labels on the same net are not
                    // searchable.
                    var label = net.NetLabels.FirstOrDefault();
                    if (label != null)
                    {
                        dict.AddSearchValue(document.Id, net.Id, label.Text, type);
                    }
                }
                else if (obj is Port)
                {
                    var port = (Port)obj;
                    dict.AddSearchValue(document.Id, port.Id, port.NetName.Value, SearchValueType.Port);
                }
                else if (obj is CrossSheetConnector)
                {
                    var csc = (CrossSheetConnector)obj;
                    dict.AddSearchValue(document.Id, csc.Id, csc.NetName.Text, SearchValueType.CrossSheetConnector);
                }
                else if (obj is PowerObject)
                {
                    var powerObject = (PowerObject)obj;
                    dict.AddSearchValue(document.Id, powerObject.Id, powerObject.NetName.Text, SearchValueType.PowerObject);
                }
                else if (obj is HarnessConnector)
                {
                    var harnessConnector = (HarnessConnector)obj;
                    dict.AddSearchValue(document.Id, harnessConnector.Id, harnessConnector.IdentifierString,
                        SearchValueType.HarnessConnector);
                    harnessConnector.HarnessEntries.ForEach(harnessEntry => dict.AddSearchValue(document.Id, harnessEntry.Id, harnessEntry.Text, SearchValueType.HarnessEntry));
                }
            });

            // Sorts every list the dictionary holds, not only this document's, in ordinal
            // case-insensitive order, so net10 comes before Net2.
            foreach (var l in dict.DocumentSearchValues.Values)
            {
                l.Sort((x, y) => string.Compare(x.Text, y.Text, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Adds the searchable text of a board model under this document's Id; net texts are stored
        /// under the net's Id, so a match on the text leads to the net. This overload does no
        /// sorting of its own.
        /// </summary>
        private void BuildSearchDictionary(PcbDocument document, DictionaryDocument dict)
        {
            // File (Documents)
            dict.AddSearchValue(document.Id, document.Id, document.Name, SearchValueType.File);
            // Component (designator/value), Properties
            document.Components.ForEach(component =>
            {
                dict.AddSearchValue(document.Id, component.Id, component.Designator, SearchValueType.Component);
                component.Properties.ForEach(prop => dict.AddSearchValue(document.Id, component.Id, $"{prop.Name} = {prop.Value}", SearchValueType.Property));
            });

            // Net (primitives)
            document.Nets.ForEach(net =>
            {
                dict.AddSearchValue(document.Id, net.Id, net.Name, SearchValueType.Net);
                net.Texts.ForEach(text => dict.AddSearchValue(document.Id, net.Id, text.Value, SearchValueType.Net));
            });

            document.Connections.ForEach(connection => dict.AddSearchValue(document.Id, connection.Id, connection.Name, SearchValueType.Connection));

            // Board (Pads, Texts, Vias, Polygons)
            document.Board.Pads.ForEach(pad => dict.AddSearchValue(document.Id, pad.Id, pad.Designator, SearchValueType.Pad));
            // Each board text is added twice, once typed Board here and once typed Text below.
            document.Board.Texts.ForEach(text => dict.AddSearchValue(document.Id, text.Id, text.Value, SearchValueType.Board));
            document.Board.Vias.ForEach(via => dict.AddSearchValue(document.Id, via.Id, via.NetName, SearchValueType.Via));
            document.Board.Polygons.ForEach(polygon => dict.AddSearchValue(document.Id, polygon.Id, polygon.Name, SearchValueType.Polygon));
            document.Board.Texts.ForEach(text => dict.AddSearchValue(document.Id, text.Id, text.Value, SearchValueType.Text));
        }

        /// <summary>
        /// Gives the shared dictionary a fresh Id plus a fixed UniqueId and name, then creates it;
        /// Export calls this once, after all documents have added their entries.
        /// </summary>
        private DocumentDetails ExportDictionaryDocument(DictionaryDocument document)
        {
            var dicticonaryDocDetails = new DocumentDetails
            {
                Id = IdUtils.GenerateId(),
                Type = document.Type,
                UniqueId = "DICTIONARY_UNIQUE_ID",
                Name = "DICTIONARY",
                ChildIds = new List<string>()
            };

            document.Id = dicticonaryDocDetails.Id;
            document.UniqueId = dicticonaryDocDetails.UniqueId;
            document.Name = dicticonaryDocDetails.Name;
            exportClient.CreateDocument(document);
            return dicticonaryDocDetails;
        }

        /// <summary>
        /// Lookup tables built by CollectDocuments; both maps compare keys ignoring case with the
        /// invariant culture, so Power.SchDoc and power.schdoc are the same key.
        /// </summary>
        private class DocumentsData
        {
            public Dictionary<string, DocumentDetails> DocPath2Details { get; } =
                new Dictionary<string, DocumentDetails>(System.StringComparer.InvariantCultureIgnoreCase);

            public Dictionary<string, DocumentDetails> DocName2Details { get; } =
                new Dictionary<string, DocumentDetails>(System.StringComparer.InvariantCultureIgnoreCase);

            public List<IDocument> LogicalDocuments { get; } = new List<IDocument>();
            /// <summary>
            /// Ids of documents that some sheet references as a child; the sort in Export places
            /// these after the others.
            /// </summary>
            public HashSet<string> DocWithParent { get; } = new HashSet<string>();
        }
    }
}
