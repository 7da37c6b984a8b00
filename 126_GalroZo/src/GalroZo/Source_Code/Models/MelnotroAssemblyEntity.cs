/*
 * Builds a BOM-style assembly for a whole project. The info reader supplies the name, path and
 * top-level documents. The Items list is built on first read and then cached. The build first
 * flattens the document tree and indexes every schematic symbol on those sheets by library
 * reference. It then walks the same tree again and turns each BOM-relevant, fitted component into
 * a MelnotroPartEntity. A part whose SourceId matches an existing instance, ignoring case, is
 * merged into it by raising its quantity and joining properties; a part flagged to be skipped is
 * dropped and reported through the callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EDP;
using GalroZo.Source_Code.Comparers;
using GalroZo.Source_Code.InfoReader;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Serializer.Model;
using SCH;

namespace GalroZo.Source_Code.Models
{
    /// <summary>
    /// Exposes a whole Melnotro project as one assembly whose items are merged part instances,
    /// honouring the current project variant.
    /// </summary>
    internal class MelnotroAssemblyEntity : ICADEntity
    {
        /// <summary>
        /// Schematic symbols grouped by their library reference string, with case-sensitive keys;
        /// filled by InitSchematicsCollection and read when each part is created.
        /// </summary>
        private readonly Dictionary<string, List<ISch_Component>> components = new Dictionary<string, List<ISch_Component>>();
        private readonly ConfigurationModelMelnotro _configuration;
        /// <summary>
        /// Called once for each component dropped because its configured part-number property is
        /// empty.
        /// </summary>
        private readonly Action _onPartsSkipped;
        private readonly IInfoReader _infoReader;
        private readonly IEnumerable<string> _selectedBomProperties;
        /// <summary>
        /// Variant that was current when this entity was constructed; null means there is no
        /// variant, so every component counts as fitted and keeps its own parameter values.
        /// </summary>
        private readonly IProjectVariant _projectVariant;
        private readonly ISch_ServerInterface _server;
        private List<CADEntityInstance> _items;

        public MelnotroAssemblyEntity(ConfigurationModelMelnotro configuration,
                                    Action onPartsSkipped,
                                    IInfoReader infoReader)
        {
            _configuration = configuration;
            _onPartsSkipped = onPartsSkipped;
            _infoReader = infoReader;
            // The variant is read only here, so a later switch of variant needs a new entity.
            _projectVariant = IProjectHelper.DM_CurrentProjectVariant(infoReader.GetProject());
            // Names of the BOM columns to keep; document parameters and part parameters are both
            // filtered against this list, ignoring case.
            _selectedBomProperties = new PropertiesExtractor().GetBOMVisibleProperties();
            _server = GlobalVars.SchServer;
        }

        public string SourceId => _infoReader.GetSourceId();

        public string Name => _infoReader.GetName();

        public string FilePath => _infoReader.GetFilePath();

        public CADEntityType Type => CADEntityType.Assembly;

        public string ConfigurationName => _infoReader.GetConfigurationName();

        public bool IsVirtual => false;

        public bool IsPurchased => false;

        public bool IsExcludedFromBOM => false;

        public string BOMExcludReason => null;

        /// <summary>
        /// Reports the user running the export, not a value stored in the project.
        /// </summary>
        public string CreatedBy => Environment.UserName;

        public DateTime CreationTime => File.GetCreationTime(FilePath);

        public IEnumerable<CADEntityInstance> Items
        {
            get
            {
                // GetItems returns a new list and never null, so this runs at most once per entity
                // and the symbol index is filled only once.
                if (_items == null)
                {
                    _items = GetItems();
                }
                return _items;
            }
        }

        public IEnumerable<CADProperty> Properties => Enumerable.Empty<CADProperty>();

        public CADReferenceData Thumbnail => null;

        public IEnumerable<CADFileReference> FileReferences => null;

        private List<CADEntityInstance> GetItems()
        {
            var instances = new List<CADEntityInstance>();
            var documents = _infoReader.GetDocuments();
            // Symbols of every sheet, including nested ones, must be indexed before parts are
            // built, because each part looks up its symbols by library reference.
            var orderedDocuments = ParseTree(documents);
            InitSchematicsCollection(orderedDocuments);
            // Only top-level documents are walked here; the recursion reaches their children
            // itself.
            foreach (var document in documents)
            {
                GetEmbededItemsRecursive(document, instances);
            }
            return instances;
        }

        /// <summary>
        /// Depth-first: handles the document's own components, then recurses into each child
        /// document, appending to one shared list so that identical parts from different sheets
        /// merge.
        /// </summary>
        private void GetEmbededItemsRecursive(IDocument document, List<CADEntityInstance> instances)
        {
            var componentCount = document.DM_ComponentCount();
            if (componentCount > 0)
            {
                // Built once per document; the same property objects are handed to every part from
                // this sheet.
                var docProps = GetDocumentProperties(document);
                for (var i = 0; i < componentCount; i++)
                {
                    var component = document.DM_Components(i);
                    // Components whose kind name contains NoBOM, or whose unique id contains an @,
                    // never reach the BOM.
                    if (!component.DM_ComponentKind().ToString().Contains("NoBOM") &&
                        !component.DM_UniqueId().Contains("@"))
                    {
                        IComponentVariation variation = null;

                        if (_projectVariant != null)
                        {
                            variation = _projectVariant.DM_FindComponentVariationByDesignator(component.DM_PhysicalDesignator());

                            // Not-fitted components in the current variant are left out entirely;
                            // any other variation is passed to the part so it can apply varied
                            // values.
                            if (variation != null && variation.DM_VariationKind() == TVariationKind.eVariationKind_NotFitted)
                                continue;
                        }

                        string componentLibReference = component.DM_LibraryReference();

                        // A reference with no matching schematic symbol gets an empty list;
                        // InitPartNumber is then not called for that part.
                        var schematicComponents = components.ContainsKey(componentLibReference)
                                                    ? components[componentLibReference]
                                                    : new List<ISch_Component>();
                        var partComponent = new MelnotroPartEntity(component, variation, _configuration, docProps, _selectedBomProperties, schematicComponents);
                        // Reading SourceId may build the part's properties, which is where
                        // SkipItem gets set, so this lookup has to come before the SkipItem test.
                        // Example: R1 and R2, both with SourceId Lib.SchLib\RES, yield one
                        // instance whose quantity goes up by one for R2.
                        var instance =
                            instances.Find(
                                x => string.Equals(x.Entity.SourceId, partComponent.SourceId, StringComparison.OrdinalIgnoreCase));

                        if (instance != null)
                        {
                            instance.Quantity++;
                            // The part-number property is kept from the first part; the other
                            // properties are merged into the existing entity's list.
                            var newProps = partComponent.Properties.Where(p => !p.Name.Equals(_configuration.PartNumberProperty));
                            (instance.Entity as MelnotroPartEntity)?.ConcantProperties(newProps);
                        }
                        else if(partComponent.SkipItem)
                        {
                            _onPartsSkipped();
                        }
                        else
                        {
                            // InitPartNumber needs at least one symbol, so a part with no matching
                            // schematic symbol keeps its properties without the extra Part Number
                            // entry.
                            if (schematicComponents.Count > 0)
                            {
                                partComponent.InitPartNumber();
                            }
                            instances.Add(new CADEntityInstance(partComponent));
                        }
                    }
                }
            }
            var childDocCount = document.DM_ChildDocumentCount();
            if (childDocCount > 0)
            {
                for (var i = 0; i < childDocCount; i++)
                {
                    var childDoc = document.DM_ChildDocuments(i);
                    GetEmbededItemsRecursive(childDoc, instances);
                }
            }
        }

        /// <summary>
        /// Collects the sheet's parameters that are among the selected BOM columns, or all of them
        /// when no selection exists, with ids prefixed partProperty_ as for part properties.
        /// </summary>
        private IEnumerable<CADProperty> GetDocumentProperties(IDocument document)
        {
            var properties = new List<CADProperty>();
            var propertyCount = document.DM_ParameterCount();
            for (var i = 0; i < propertyCount; i++)
            {
                var parameter = document.DM_Parameters(i);
                var name = parameter.DM_Name();
                var value = parameter.DM_Value();
                if (_selectedBomProperties != null &&
                    !_selectedBomProperties.Any(prop => prop.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
                    continue;
                var id = "partProperty_" + name;
                var prop = new CADProperty(id, name, value, Utils.GetCadParamType(parameter));
                properties.Add(prop);
            }
            return properties;
        }

        private void InitSchematicsCollection(List<IDocument> documents)
        {
            foreach (var document in documents)
            {
                var schPath = document.DM_FullPath();
                // A schematic that is already open is reused; otherwise it is loaded from disk.
                var schDoc = _server.GetSchDocumentByPath(schPath);
                if (schDoc == null)
                {
                    schDoc = _server.LoadSchDocumentByPath(schPath);
                }
                var sheet = schDoc as ISch_Sheet;
                var iterator = sheet.SchIterator_Create();
                // Only component objects are visited, so the cast below sees symbols.
                iterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.eSchComponent));

                var schObject = iterator.FirstSchObject();
                while (schObject != null)
                {
                    var schComponent = schObject as ISch_Component;
                    string libraryReference = schComponent.GetState_LibReference();
                    // Symbols that share a library reference, on the same sheet or on different
                    // sheets, collect in one list.
                    if (components.ContainsKey(libraryReference))
                    {
                        components[libraryReference].Add(schComponent);
                    }
                    else
                    {
                        components.Add(libraryReference, new List<ISch_Component> { schComponent });
                    }
                    schObject = iterator.NextSchObject();
                }

                // The iterator is released after each sheet.
                sheet.SchIterator_Destroy(ref iterator);
            }
        }

        /// <summary>
        /// Flattens the tree in pre-order: each top-level document, then its descendants
        /// depth-first. A document reached through more than one parent is listed once per path.
        /// </summary>
        private List<IDocument> ParseTree(IEnumerable<IDocument> documents)
        {
            var orderedDocuments = new List<IDocument>();
            foreach (var document in documents)
            {
                orderedDocuments.Add(document);
                ParseTreeHelper(document, orderedDocuments);
            }

            return orderedDocuments;
        }

        private void ParseTreeHelper(IDocument document, List<IDocument> instances)
        {
            var childDocCount = document.DM_ChildDocumentCount();
            if (childDocCount > 0)
            {
                for (var i = 0; i < childDocCount; i++)
                {
                    var childDoc = document.DM_ChildDocuments(i);
                    instances.Add(childDoc);
                        
                    ParseTreeHelper(childDoc, instances);
                }
            }
        }
    }
}
