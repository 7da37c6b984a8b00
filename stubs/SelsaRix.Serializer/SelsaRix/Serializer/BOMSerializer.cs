// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.BOMSerializer.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SelsaRix.ConfigurationStore.Enums;
using SelsaRix.Serializer.Model;

namespace SelsaRix.Serializer
{
    /// <summary>
    /// Turns the extracted entities into a BOM (one document a root, one line a used entity) and a
    /// catalog of the distinct parts, with the properties the configured templates name.
    /// </summary>
    public class BOMSerializer
    {
        private const string PartNumber = "Part Number";
        private readonly List<ICADEntity> _entities;
        private readonly SerializerContext _context;

        public BOMSerializer(IEnumerable<ICADEntity> entities, SerializerContext context, Func<IEnumerable<string>> getCatalogs)
        {
            _entities = entities.ToList();
            _context = context;
        }

        public event Action OnIdle;

        public event Action<string> OnStateChanged;

        public BoMStructure BoMStructure { get; private set; }

        public BoMStructure CatalogStructure { get; private set; }

        public string SourceProductName => _context.SourceProductName;

        public IEnumerable<BoMDocumentItem> BoMDocuments => BoMStructure?.bomdocument?.SelectMany(d => d.items) ?? Enumerable.Empty<BoMDocumentItem>();

        /// <summary>
        /// The reference files of each line, by its part number.
        /// </summary>
        public Dictionary<string, List<BoMReferences>> BoMReferences { get; } = new Dictionary<string, List<BoMReferences>>();

        public void GetBoMObject(EBOMType bomType)
        {
            var configuration = _context.Configuration;
            bool catalogOnly = bomType == EBOMType.CATALOG || bomType == EBOMType.PartCatalog || bomType == EBOMType.ItemToCatalog || bomType == EBOMType.PartsList;
            var boms = new List<BoMDocument>();
            var catalogItems = new List<BoMDocumentItem>();
            foreach (var root in _entities)
            {
                OnIdle?.Invoke();
                OnStateChanged?.Invoke(root.Name);
                var instances = root.Items?.ToList();
                if (instances == null || instances.Count == 0)
                    instances = new List<CADEntityInstance> { new CADEntityInstance(root) };

                var lines = new List<BoMDocumentItem>();
                foreach (var instance in instances)
                {
                    var line = Item(instance.Entity, instance.Quantity, configuration?.BomTemplate);
                    lines.Add(line);
                    if (catalogItems.All(i => i.name != line.name))
                        catalogItems.Add(Item(instance.Entity, 1, configuration?.CatalogTemplate));
                    AddReferences(root, instance.Entity, line.name);
                }

                if (!catalogOnly)
                {
                    var bomPartNumber = _context.GetBomPartNumber(root);
                    boms.Add(new BoMDocument
                    {
                        name = bomPartNumber,
                        sourceId = _context.GetSourceID(root),
                        sourceProduct = SourceProductName,
                        bomPartNumber = bomPartNumber,
                        generationParams = new Dictionary<string, string> { ["bomType"] = bomType.ToString() },
                        items = lines
                    });
                }
            }

            BoMStructure = catalogOnly ? null : new BoMStructure { bomdocument = boms };
            var catalogName = string.IsNullOrEmpty(configuration?.SelsaRixCatalog.Name) ? _entities.FirstOrDefault()?.Name : configuration.SelsaRixCatalog.Name;
            CatalogStructure = new BoMStructure
            {
                inventorydocument = new List<BoMDocument>
                {
                    new BoMDocument
                    {
                        name = catalogName,
                        sourceId = _entities.Count > 0 ? _context.GetSourceID(_entities[0]) : null,
                        sourceProduct = SourceProductName,
                        bomPartNumber = catalogName,
                        generationParams = new Dictionary<string, string> { ["bomType"] = EBOMType.CATALOG.ToString() },
                        mergeDocumentId = string.IsNullOrEmpty(configuration?.SelsaRixCatalog.Value) ? null : configuration.SelsaRixCatalog.Value,
                        items = catalogItems
                    }
                }
            };
        }

        public string GetJSON(BoMStructure structure)
        {
            return JsonConvert.SerializeObject(structure, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }

        private BoMDocumentItem Item(ICADEntity entity, int quantity, string templateName)
        {
            var properties = entity.Properties ?? Enumerable.Empty<CADProperty>();
            var partNumber = properties.FirstOrDefault(p => p.Name == PartNumber)?.Value as string;
            if (string.IsNullOrEmpty(partNumber))
                partNumber = entity.Name;

            var template = _context.Configuration?.Templates?.FirstOrDefault(t => t.Name == templateName);
            var values = new Dictionary<string, string>();
            foreach (var property in properties)
            {
                if (template == null || template.Value.Contains(property.Name) || property.Name == PartNumber)
                    values[property.Name] = property.Value?.ToString();
            }

            return new BoMDocumentItem
            {
                name = partNumber,
                partNumber = partNumber,
                sourceId = _context.GetSourceID(entity),
                type = entity.Type.ToString(),
                quantity = quantity,
                properties = values
            };
        }

        private void AddReferences(ICADEntity root, ICADEntity entity, string partNumber)
        {
            var references = new List<CADReferenceData>();
            if (entity.Thumbnail != null)
                references.Add(entity.Thumbnail);
            if (entity.FileReferences != null)
                references.AddRange(entity.FileReferences);
            if (!BoMReferences.TryGetValue(partNumber, out var list))
                BoMReferences[partNumber] = list = new List<BoMReferences>();
            list.AddRange(references.Select(r => new BoMReferences { ParentSourceId = root.SourceId, BomSourceId = entity.SourceId, CADReference = r }));
        }
    }
}
