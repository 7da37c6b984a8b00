/*
 * Builds the sorted list of net names offered for a schematic net label. Reload creates a
 * collector for the label's top-most schematic document. The collector merges net-label
 * identifiers from that document's compiled nets with the text of net labels, power ports and
 * ports. In a flattened project hierarchy each schematic logical document is scanned, and it is
 * opened through the host client when it is not loaded. When no such documents are found, the
 * owner document alone is scanned. Empty and duplicate names are dropped through a hash set before
 * sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.DataModel;
using SCHInterfaces;
using Rt_Schematic;
using RT_ClientServerInterface;
using RT_Workspace;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchNetLabelNetNames : BaseExtrernalInterfaceWrapper
    {
        /// <summary>
        /// Null when the wrapped object is not an ISchNetLabel.
        /// </summary>
        private ISchNetLabel NetLabel => WrappedObject as ISchNetLabel;

        /// <summary>
        /// Starts empty and is replaced, not appended to, on each Reload.
        /// </summary>
        public List<string> Items { get; private set; } = new List<string>();

        public SchNetLabelNetNames(ISchNetLabel containedObject) : base(containedObject)
        {
        }

        public SchNetLabelNetNames(string emptyValue) : base(emptyValue)
        {
        }

        public void Reload() 
        {
            var netNamesCollector = new NetNamesCollector(NetLabel.GetTopMostSchDocument());
            Items = netNamesCollector.GetNetNames().ToList();
            // Sorted with the default string comparer, so the set {"VCC", "GND"} becomes GND, VCC.
            Items.Sort();
        }

        private class NetNamesCollector
        {
            /// <summary>
            /// Document kind used both to open project documents and to keep only schematic logical
            /// documents.
            /// </summary>
            private const string ProjectDocumentKind = "SCH";
            /// <summary>
            /// Objects whose text is read as a net name.
            /// </summary>
            private static readonly TObjectId[] NetObjectIds = {TObjectId.eNetLabel, TObjectId.ePowerPort, TObjectId.ePort};
            /// <summary>
            /// The host's client; without it every branch that depends on it returns nothing.
            /// </summary>
            private static IClient Client => DXP.GlobalVars.Client;
            private readonly ISchDocument ownerDocument;
            private readonly IDocument serverDocument;
            private readonly IProject project;

            public NetNamesCollector(ISchDocument ownerDocument)
            {
                this.ownerDocument = ownerDocument;
                // Server document and project are resolved once here and reused by every query.
                serverDocument = ownerDocument.GetServerDocument();
                project = serverDocument.GetDocumentProject();
            }

            public IEnumerable<string> GetNetNames()
            {
                if (ownerDocument == null)
                {
                    return Enumerable.Empty<string>();
                }

                // Both sources merge into one set, so a name found in the compiled nets and again
                // in a label's text appears once. The set is case-sensitive, so "GND" and "gnd"
                // both stay.
                var netNames = new HashSet<string>();
                netNames.AddRange(GetNetNamesFromServerDocument());
                netNames.AddRange(GetNetNamesFromProjectDocuments());

                return netNames;
            }

            private static ISCH_DocumentInterface GetProjectDocument(string fullPath)
            {
                if (Client == null)
                {
                    return null;
                }
                // A document that is already loaded is reused; otherwise the host opens it as a
                // schematic. A result that is not a schematic document interface becomes null.
                var document = Client.GetDocumentByPath(fullPath) ?? Client.OpenDocument(ProjectDocumentKind, fullPath);

                return document as ISCH_DocumentInterface;
            }

            private static IEnumerable<string> GetNetNamesFromSchDocument(ISchDocument document)
            {
                // Passes the document on to the API-side overload; a document that is not an
                // ISch_Document yields nothing.
                return GetNetNamesFromSchDocument(document as ISch_Document);
            }

            private static IEnumerable<string> GetNetNamesFromSchDocument(ISch_Document document)
            {
                if (document == null)
                {
                    yield break;
                }

                // Iterator body is deferred: the schematic iterator is created only when
                // enumeration starts. The finally block destroys it when enumeration ends or the
                // consumer stops early.
                ISch_Iterator iterator = document.SchIterator_Create();
                try
                {
                    var objectSet = new TObjectSet(NetObjectIds);
                    iterator.AddFilter_ObjectSet(ref objectSet);

                    ISch_BasicContainer schObject = iterator.FirstSchObject();
                    while (schObject != null)
                    {
                        // Text is trimmed so that " GND " and "GND" merge; null text stays null
                        // and is dropped later by AddRange.
                        yield return schObject.GetState_Text()?.Trim();
                        schObject = iterator.NextSchObject();
                    }
                }
                finally
                {
                    document.SchIterator_Destroy(ref iterator);
                }
            }

            private IEnumerable<string> GetProjectDocumentsFileNames()
            {
                // Project-wide scanning applies only to flattened hierarchies; in other modes the
                // owner document is scanned instead.
                if (Client == null || project == null || project.DM_HierarchyMode() != TFlattenMode.eFlattenedHierarchy)
                {
                    yield break;
                }

                for (int documentIndex = 0; documentIndex < project.DM_LogicalDocumentCount(); documentIndex++)
                {
                    var documentPath = project.DM_LogicalDocuments(documentIndex).DM_FullPath();
                    // Only logical documents whose kind matches the schematic kind, ignoring case,
                    // are taken.
                    if (string.Equals(Client.GetDocumentKindFromDocumentPath(documentPath), ProjectDocumentKind,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        yield return documentPath;
                    }
                }
            }

            private IEnumerable<ISchDocument> GetProjectDocuments()
            {
                foreach (var documentFileName in GetProjectDocumentsFileNames())
                {
                    var projectDocument = GetProjectDocument(documentFileName);

                    // Documents the client could not find or open are skipped.
                    if (projectDocument != null)
                    {
                        yield return projectDocument.GetIDataWrapped();
                    }
                }
            }

            private IEnumerable<string> GetNetNamesFromServerDocument()
            {
                if (serverDocument == null)
                {
                    yield break;
                }

                // Walks each compiled net and yields the identifier of every net label attached to
                // it.
                for (int netIndex = 0; netIndex < serverDocument.DM_NetCount(); netIndex++)
                {
                    var net = serverDocument.DM_Nets(netIndex);
                    for (int netLabelIndex = 0; netLabelIndex < net.DM_NetLabelCount(); netLabelIndex++)
                    {
                        yield return net.DM_NetLabels(netLabelIndex).DM_Id();
                    }
                }
            }

            private IEnumerable<string> GetNetNamesFromProjectDocuments()
            {
                // Materialized so that the emptiness check does not enumerate, and open documents,
                // a second time.
                var projectDocuments = GetProjectDocuments().ToArray();

                if (!projectDocuments.Any())
                {
                    // Without any project documents, the owner document alone is scanned.
                    return GetNetNamesFromSchDocument(ownerDocument);
                }

                return projectDocuments.SelectMany(GetNetNamesFromSchDocument);
            }
        }
    }

    static class StringHasSetExtension
    {
        public static void AddRange(this HashSet<string> hashSet, IEnumerable<string> values)
        {
            // Null and empty values are skipped; the set absorbs duplicates.
            foreach (var value in values.Where(value => !string.IsNullOrEmpty(value)))
            {
                hashSet.Add(value);
            }
        }
    }
}
