/*
 * Converts the physical project differences into the serializable model. Only documents with at
 * least one difference are kept. Each document's root difference is split so that simple and
 * object-valued property differences become ChangedProperties while collection property
 * differences become child Items. GetObject and GetItems recurse into each other, and GetProperty
 * recurses back through object-valued properties, so the whole difference tree is walked. Paths
 * are made relative to the base path.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Helpers;

namespace Melnotro.Comparison.Serialization
{
    // Класс, предоставляющий функционал для упрощения сериализации отчета.
    internal class PhysicalReportSerializer : ReportSerializer
    {
        // Сериализует отчет.
        public static PhysicalChangesReport Serialize(IProjectChanges report, string basePath)
        {
            // A null physical report maps to null instead of an empty section.
            if (report == null)
            {
                return null;
            }

            return new PhysicalChangesReport
            {
                BaseProject = GetRelativePath(basePath, report.BaseProjectPath),
                Project = GetRelativePath(basePath, report.ProjectPath),
                Documents = GetDocuments(report, basePath).ToArray()
            };
        }

        private static IEnumerable<DocumentChanges> GetDocuments(IProjectChanges report, string basePath)
        {
            // Documents whose DifferenceCount is zero are dropped from the report entirely.
            return report.DocumentsChanges
                .Where(documentChanges => documentChanges.DifferenceCount > 0)
                .Select(documentChanges => GetDocument(documentChanges, basePath));
        }

        private static DocumentChanges GetDocument(IDocumentChanges documentChanges, string basePath)
        {
            // Differences is read through the concrete type; any other IDocumentChanges
            // implementation makes this cast throw.
            var concreteDocumentChanges = (Contracts.Implementation.DocumentChanges)documentChanges;

            return new DocumentChanges
            {
                BaseDocument = GetRelativePath(basePath, documentChanges.BaseDocumentPath),
                Document = GetRelativePath(basePath, documentChanges.DocumentPath),
                Id = documentChanges.DocumentId,
                ChangedProperties = GetProperties(concreteDocumentChanges.Differences).ToArray(true),
                Items = GetItems(concreteDocumentChanges.Differences)?.ToArray(),

                Outputs = GetOutputs(documentChanges, basePath).ToArray()
            };
        }

        /// <summary>
        /// Only collection property differences contribute items; each element of each collection
        /// becomes one child object, in order.
        /// </summary>
        private static IEnumerable<ComparisonObject> GetItems(ObjectDifference objectDifference)
        {
            if (objectDifference == null)
            {
                return null;
            }

            return objectDifference.PropertyDifferences
                .OfType<CollectionPropertyDifference>()
                .SelectMany(p => p.Items)
                .Select(i => GetObject(i));
        }

        private static ComparisonObject GetObject(ObjectDifference objectDifference)
        {
            ComparisonObject result;

            // Only updated objects carry property-level changes; objects with any other change
            // kind are written as a plain ComparisonObject with no ChangedProperties.
            if (objectDifference.ChangesKind == ChangesKind.Updated)
            {
                result = new ChangedObject
                {
                    ChangedProperties = GetProperties(objectDifference).ToArray(true)
                };
            }
            else
            {
                result = new ComparisonObject();
            }

            string docId;
            string objId;
            objectDifference.Handle.SplitHandle(out docId, out objId);

            result.DocumentId = docId;
            result.Id = objId;

            // Base and target primitives, layers and net names are copied as given; empty names,
            // null arrays and layer ids below one are dropped when serialized.
            result.Primitives_Base = objectDifference.Primitives_Base;
            result.Primitives_Target = objectDifference.Primitives_Target;

            result.LayerId_Base = objectDifference.LayerId_Base;
            result.LayerId_Target = objectDifference.LayerId_Target;

            result.NetName_Base = objectDifference.NetName_Base;
            result.NetName_Target = objectDifference.NetName_Target;

            result.DisplayText = objectDifference.DisplayText;
            result.Name = objectDifference.Name;
            result.ObjectKind = objectDifference.ObjectKind;
            result.ModificationKind = objectDifference.ChangesKind.ToString();
            // objectDifference is non-null here, so GetItems returns a sequence rather than null,
            // and recursion walks nested collection differences.
            result.Items = GetItems(objectDifference).ToArray(true);

            return result;
        }

        /// <summary>
        /// Lazily yields one entry per simple or object-valued property difference; other kinds,
        /// such as the collection differences handled by GetItems, are skipped.
        /// </summary>
        private static IEnumerable<ChangedProperty> GetProperties(ObjectDifference objectDifference)
        {
            foreach (PropertyDifference propertyDifference in objectDifference.PropertyDifferences)
            {
                if (propertyDifference is SimplePropertyDifference simplePropertyDifference)
                {
                    yield return GetProperty(simplePropertyDifference);
                    continue;
                }

                if (propertyDifference is ObjectPropertyDifference objectPropertyDifference)
                {
                    yield return GetProperty(objectPropertyDifference);
                }
            }
        }

        private static ChangedProperty GetProperty(SimplePropertyDifference propertyDifference)
        {
            return new ChangedProperty()
            {
                PropertyName = propertyDifference.DisplayText,
                OldValue = propertyDifference.OldValueStr,
                NewValue = propertyDifference.NewValueStr,
            };
        }

        private static ChangedProperty GetProperty(ObjectPropertyDifference propertyDifference)
        {
            // Only Changes is set, so the serializer writes the nested object and omits OldValue
            // and NewValue.
            return new ChangedProperty()
            {
                PropertyName = propertyDifference.DisplayText,
                Changes = GetObject(propertyDifference.ObjectDifference),
            };
        }
    }
}
