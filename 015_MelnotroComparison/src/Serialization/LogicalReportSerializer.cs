/*
 * Converts the in-memory logical changes report into the serializable model. Serialize first
 * collects the change groups used by document items into a dictionary keyed by group id, then maps
 * each document and each net. GetObject recurses through nested items, picking a subtype from the
 * underlying workspace object and splitting each handle into a document id and an object id. Paths
 * are made relative to the given base path through the helpers in ReportSerializer. Each mapping
 * is a deferred LINQ query that runs only when its result is turned into an array.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.LogicalChangesReport;
using RT_Workspace;

namespace Melnotro.Comparison.Serialization
{
    // Класс, предоставляющий функционал для упрощения сериализации отчета.
    internal class LogicalReportSerializer : ReportSerializer
    {
        // Сериализует отчет.
        public static LogicalChangesReport Serialize(Melnotro.Comparison.LogicalChangesReport.ChangesReport report, string basePath)
        {
            // A null logical report maps to null instead of an empty section.
            if (report == null)
            {
                return null;
            }

            // Groups are gathered once before any mapping; the dictionary's values become the
            // report-wide group list.
            Dictionary<string, ChangesGroup> groups = GetGroups(report);

            return new LogicalChangesReport()
            {
                BaseProject = GetRelativePath(basePath, report.GetBaseProjectPath()),
                Project = GetRelativePath(basePath, report.GetProjectPath()),
                ChangesGroups = groups.Values.ToArray(true),
                Documents = GetDocuments(report, basePath, groups).ToArray(),
                Nets = GetNets(report, groups).ToArray(),
            };
        }

        /// <summary>
        /// Each net maps on its own; the sequence is lazy and runs when Serialize turns it into an
        /// array.
        /// </summary>
        private static IEnumerable<ChangedNet> GetNets(Melnotro.Comparison.LogicalChangesReport.ChangesReport report, Dictionary<string, ChangesGroup> groups)
        {
            return report.Nets.Select(n => GetNet(n, groups));
        }

        /// <summary>
        /// Unlike GetObject, the net's Handle is stored whole as Id without splitting, and no
        /// DocumentId is set.
        /// </summary>
        private static ChangedNet GetNet(NetChanges net, Dictionary<string, ChangesGroup> groups)
        {
            return new ChangedNet()
            {
                DisplayText = net.DisplayText,
                ObjectKind = net.ObjectKindStr,
                Id = net.Handle,
                ModificationKind = net.ChangesKind.ToString(),
                Items = GetItems(net, groups).ToArray(true),
                ChangedProperties = GetProperties(net).ToArray(true)
            };
        }

        private static IEnumerable<DocumentChanges> GetDocuments(Melnotro.Comparison.LogicalChangesReport.ChangesReport report, string basePath, Dictionary<string, ChangesGroup> groups)
        {
            return report.Documents.Select(d => GetDocument(d, basePath, groups));
        }

        /// <summary>
        /// Both document paths become relative to basePath; a null or empty path turns into an
        /// empty string.
        /// </summary>
        private static DocumentChanges GetDocument(Melnotro.Comparison.LogicalChangesReport.DocumentChanges documentChanges, string basePath, Dictionary<string, ChangesGroup> groups)
        {
            return new DocumentChanges()
            {
                BaseDocument = GetRelativePath(basePath, documentChanges.BaseDocumentPath),
                Document = GetRelativePath(basePath, documentChanges.DocumentPath),

                Id = documentChanges.DocumentId,
                ChangedProperties = GetProperties(documentChanges).ToArray(true),
                Items = GetItems(documentChanges, groups).ToArray(),

                Outputs = GetOutputs(documentChanges, basePath).ToArray()
            };
        }

        private static ChangesGroup GetChangesGroup(IChangesGroup g)
        {
            return new ChangesGroup()
            {
                GroupId = g.Id,
                DisplayText = g.DisplayText,
                OrderIndex = g.OrderIndex,
            };
        }

        /// <summary>
        /// Only the direct items of each document are scanned, so groups referenced only by nested
        /// items or by changed properties are not in this list; they still appear in the per-object
        /// ChangesGroups built by GetObject. GroupBy keyed on the group itself drops repeated
        /// references to equal group objects; if two unequal groups share one Id, or an Id is null,
        /// ToDictionary throws.
        /// </summary>
        private static Dictionary<string, ChangesGroup> GetGroups(Melnotro.Comparison.LogicalChangesReport.ChangesReport report)
        {
            return report.Documents
                .Cast<IChangesContainer>()
                .SelectMany(d => d.Items)
                .Select(i => i.ChangesGroup)
                .Where(g => g != null)
                .GroupBy(g => g)
                .Select(g => GetChangesGroup(g.Key))
                .ToDictionary(g => g.GroupId, g => g);
        }

        private static IEnumerable<ComparisonObject> GetItems(IChangesContainer changesContainer, Dictionary<string, ChangesGroup> groups)
        {
            return changesContainer.Items.Select(i => GetObject(i, groups));
        }

        /// <summary>
        /// Builds one report object per change container and recurses into its items, so nesting in
        /// the output mirrors nesting in the input.
        /// </summary>
        private static ComparisonObject GetObject(IChangesContainer changesContainer, Dictionary<string, ChangesGroup> groups)
        {
            ChangedObject result;

            // When the current object is null the base-side object decides the type, so an item
            // that exists only in the base still gets its specific subtype.
            object obj = changesContainer.Object ?? changesContainer.BaseObject;
            // The first matching case wins; an object matching none of these interfaces becomes a
            // plain ChangedObject.
            switch (obj)
            {
                case IParameter p:
                    result = new ParameterChangedObject()
                    {
                        Value = p.DM_Value()
                    };
                    break;
                case IComponent c:
                    result = new ComponentChangedObject()
                    {
                        Designator = c.GetPropertyValue(DmObjectProperty.Designator),
                        Description = c.GetPropertyValue(DmObjectProperty.Description),
                        Comment = c.GetPropertyValue(DmObjectProperty.Comment),
                        Footprint = c.DM_Footprint(),
                    };
                    break;
                case IPart part:
                    result = new PartChangedObject()
                    {
                        Designator = part.GetPropertyValue(DmObjectProperty.Designator),
                        Description = part.GetPropertyValue(DmObjectProperty.Description),
                        Comment = part.GetPropertyValue(DmObjectProperty.Comment),
                        Footprint = part.DM_Footprint(),
                    };
                    break;
                case INetItem netItem:
                    // The owner is the part this net item belongs to; only the object-id half of
                    // its handle is kept as OwnerId, and with no part the handle is null.
                    string ownerHandle = netItem.DM_Part()?.GetUniqueId();
                    string ownerDocId;
                    string ownerId;
                    ownerHandle.SplitHandle(out ownerDocId, out ownerId);
                    result = new NetItemChangedObject()
                    {
                        OwnerId = ownerId
                    };
                    break;
                default:
                    result = new ChangedObject();
                    break;
            }

            result.ChangedProperties = GetProperties(changesContainer).ToArray(true);

            string docId;
            string objId;
            // The handle carries the document id and the object id together; SplitHandle separates
            // them into DocumentId and Id.
            changesContainer.Handle.SplitHandle(out docId, out objId);

            result.DocumentId = docId;
            result.Id = objId;

            result.DisplayText = changesContainer.DisplayText;
            result.ObjectKind = changesContainer.ObjectKindStr;
            // Recursion into child containers happens here, with the same group dictionary passed
            // down.
            result.Items = GetItems(changesContainer, groups).ToArray(true);
            result.GroupId = changesContainer.ChangesGroup?.Id;

            // This object's groups are the distinct groups referenced by its own changed
            // properties and its direct items, each converted into a new ChangesGroup.
            IEnumerable<IChangesGroup> changedPropertiesGroups = changesContainer.ChangedProperties.Where(p => p.Group != null).Select(p => p.Group);
            IEnumerable<IChangesGroup> itemsGroups = changesContainer.Items.Where(i => i.ChangesGroup != null).Select(i => i.ChangesGroup);
            result.ChangesGroups = changedPropertiesGroups.Concat(itemsGroups).Distinct().Select(g => GetChangesGroup(g)).ToArray(true);

            // A net item container with a non-zero NetItemChangesKind reports that value; when it
            // is zero, or the container is not a net item, the general ChangesKind is used.
            result.ModificationKind = changesContainer is INetItemChanges netItemChanges && netItemChanges.NetItemChangesKind != 0
                ? netItemChanges.NetItemChangesKind.ToString()
                : changesContainer.ChangesKind.ToString();

            return result;
        }

        /// <summary>
        /// Each changed property maps one-to-one in source order; GroupId is null when the property
        /// has no group, and the serializer then omits it.
        /// </summary>
        private static IEnumerable<ChangedProperty> GetProperties(IChangesContainer changesContainer)
        {
            return changesContainer.ChangedProperties.Select(p => new ChangedProperty()
            {
                PropertyName = p.PropertyName,
                OldValue = p.OldValue,
                NewValue = p.NewValue,
                GroupId = p.Group?.Id,
                VariantName = p.VariantName,
            });
        }
    }
}
