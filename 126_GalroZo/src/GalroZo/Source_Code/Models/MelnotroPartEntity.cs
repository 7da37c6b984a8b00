/*
 * Models one BOM line for a project component. Its properties come from the component's
 * parameters, with variant values applied, plus the designators, an optional part number and
 * library reference, and the parent sheet's parameters. SourceId, Name, Properties and Thumbnail
 * are computed on first read and cached. When the configured part-number property is not the
 * default library reference, that property's value becomes the SourceId, and a part without it
 * sets SkipItem while its properties are built. MelnotroAssemblyEntity reads SourceId to merge
 * duplicates, calls ConcantProperties to fold in a duplicate's properties, and calls
 * InitPartNumber on parts that have matching schematic symbols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EDP;
using GalroZo.Source_Code.Comparers;
using GalroZo.Source_Code.InfoReader;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Serializer.Model;
using SCH;

namespace GalroZo.Source_Code.Models
{
    internal class MelnotroPartEntity : ICADEntity
    {
        /// <summary>
        /// Returns the list of matching schematic symbols itself, which may be empty.
        /// </summary>
        public List<ISch_Component> GetNativeObject()
        {
            return _schematicComponents;
        }

        /// <summary>
        /// Name that marks the default part-number mode; it is also the column name used for the
        /// library reference when IncludeLibRef is set.
        /// </summary>
        private readonly string _defaultPnProperty = "Library Reference (Default)";

        private readonly IComponent _component;
        private readonly List<ISch_Component> _schematicComponents;
        private readonly ConfigurationModelMelnotro _configuration;
        private readonly IComponentVariation _variation;
        private readonly IEnumerable<CADProperty> _parentProperties;
        /// <summary>
        /// BOM column names to keep; null keeps every parameter.
        /// </summary>
        private readonly IEnumerable<string> _neededProperties;

        private string _sourceId;
        private string _name;
        private List<CADProperty> _properties;
        private CADReferenceData _thumbnail;

        public MelnotroPartEntity(IComponent component, 
                                IComponentVariation variation, 
                                ConfigurationModelMelnotro configuration, 
                                IEnumerable<CADProperty> parentProperties, 
                                IEnumerable<string> neededProperties,
                                List<ISch_Component> schematicComponents)
        {
            _component = component;
            _configuration = configuration;
            _parentProperties = parentProperties;
            _variation = variation;
            _neededProperties = neededProperties;
            _schematicComponents = schematicComponents;
        }

        public string SourceId
        {
            get
            {
                // Example: library Passives.SchLib, reference RES and PartNumberProperty MPN with
                // MPN = ABC-1 give ABC-1 instead of Passives.SchLib\RES, so parts from different
                // symbols that share one MPN merge. This branch reads Properties, which sets
                // SkipItem as a side effect.
                if (string.IsNullOrEmpty(_sourceId))
                {
                    var libName = _component.DM_SourceLibraryName();
                    var symbol = _component.DM_LibraryReference();
                    _sourceId = $"{libName}\\{symbol}";
                    if (!_configuration.PartNumberProperty.Equals(_defaultPnProperty))
                    {
                        // The match on the property name is case-sensitive.
                        var prop = Properties?.FirstOrDefault(p => p.Name.Equals(_configuration.PartNumberProperty));
                        if (prop?.Value != null)
                        {
                            _sourceId = prop.Value.ToString();
                        }
                    }
                }
                return _sourceId;
            }
        }

        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    _name = _component.DM_LibraryReference();
                }
                return _name;
            }
        }

        public string FilePath => SourceId;

        public CADEntityType Type => CADEntityType.Part;

        public string ConfigurationName => null;

        public bool IsVirtual => false;

        public bool IsPurchased => false;

        public bool IsExcludedFromBOM => false;

        public string BOMExcludReason => null;

        public string CreatedBy => null;

        public DateTime CreationTime => DateTime.MinValue;

        public IEnumerable<CADEntityInstance> Items => null;

        public IEnumerable<CADProperty> Properties
        {
            get
            {
                if (_properties == null)
                {
                    _properties = GetProperties();
                }
                
                return _properties;
            }
        }

        public CADReferenceData Thumbnail
        {
            get
            {
                // Only a non-null result is cached; with no symbols, null is returned and the
                // check runs again on the next read.
                if (_thumbnail == null)
                {
                    var firstComponent = _schematicComponents.FirstOrDefault();
                    if (firstComponent == null) return null;
                    _thumbnail = new MelnotroSchDocThumbnailAdapter(_schematicComponents.FirstOrDefault());
                }
                return _thumbnail;
            }
        }

        public IEnumerable<CADFileReference> FileReferences => null;

        /// <summary>
        /// Set only by GetProperties, so its value means something only once Properties has been
        /// built.
        /// </summary>
        public bool SkipItem { get; private set; }

        /// <summary>
        /// Adds a "Part Number" property taken from the symbol's "selsarix_partNumber" parameter, if
        /// present. The symbol list must not be empty.
        /// </summary>
        public void InitPartNumber()
        {
            // Throws when the list is empty; only the first symbol's parameters are searched.
            var firstComponent = _schematicComponents.First();
            var iterator = firstComponent.SchIterator_Create();
            iterator.AddFilter_ObjectSet(new TObjectSet(TObjectId.eSchParameter));
            var schObject = iterator.FirstSchObject();
            while (schObject != null)
            {
                var param = schObject as ISch_Parameter;
                var name = param.GetState_Name();
                // Exact, case-sensitive name match; the first hit wins.
                if (name.Equals("selsarix_partNumber"))
                {
                    // Forces the lazy build so that _properties is not null before the Add below.
                    Properties.ToList();
                    var newValue = param.GetState_Text();
                    _properties.Add(new CADProperty("partProperty_" + name, "Part Number", newValue));
                    break;
                }
                schObject = iterator.NextSchObject();
            }
            // Reached after the break as well, so the iterator is released after a match too.
            firstComponent.SchIterator_Destroy(ref iterator);
        }

        /// <summary>
        /// Folds a duplicate part's properties into this one. Union keeps this part's properties
        /// first and adds the ones that CadPropertyComparer treats as new. Text properties with the
        /// same exact name are then merged by value, and the result replaces the list.
        /// </summary>
        public void ConcantProperties(IEnumerable<CADProperty> properties)
        {
            if (properties == null) return;

            var res = Properties.Union(properties, new CadPropertyComparer()).ToList();

            foreach (var cadProperty in res)
            {
                var otherProp = properties.FirstOrDefault(p => string.Equals(p.Name, cadProperty.Name));

                // Only text properties present in both lists are merged; any other property keeps
                // this part's value.
                if (otherProp == null || cadProperty.Type != CADPropertyType.Text)
                    continue;

                // A null or blank value is simply replaced by the other one.
                if (cadProperty.Value == null)
                    cadProperty.Value = otherProp.Value;
                else if(string.IsNullOrWhiteSpace(cadProperty.Value.ToString()))
                    cadProperty.Value = otherProp.Value;
                else if (otherProp.Value != null && 
                         !string.IsNullOrWhiteSpace(otherProp.Value.ToString()))
                {
                    if (cadProperty.Name.Equals("Designator", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Example: R1,R3 plus R2 gives three entries, sorted with the natural
                        // comparer and joined by commas. A second R3 is ignored because it is
                        // already in the split list.
                        var cadDesignators = cadProperty.Value.ToString().Split(',');
                        if (!cadDesignators.Contains(otherProp.Value.ToString()))
                        {
                            var newCadDesignators = new string[cadDesignators.Length + 1];
                            Array.Copy(cadDesignators, newCadDesignators, cadDesignators.Length);
                            newCadDesignators[newCadDesignators.Length - 1] = otherProp.Value.ToString();
                            Array.Sort(newCadDesignators, new Utils.NaturalStringComparer());
                            cadProperty.Value = string.Join(",", newCadDesignators);
                        }
                    }
                    else if (!cadProperty.Value.ToString().Contains(otherProp.Value.ToString()))
                    {
                        // The test is a substring match, so with C0805 already present a value of
                        // 0805 is not appended; otherwise A plus B gives A,B.
                        cadProperty.Value += "," + otherProp.Value;
                    }
                }
            }
            // The values above were changed in place on the property objects; the merged list then
            // replaces the old one.
            _properties = res;
        }

        private List<CADProperty> GetProperties()
        {
            var partDefinedProperties = new List<CADProperty>();
            var propertyCount = _component.DM_ParameterCount();
            for (var i = 0; i < propertyCount; i++)
            {
                var parameter = _component.DM_Parameters(i);
                string name = parameter.DM_Name();
                // An Alternate variation blanks every default value, so only parameters that have
                // a varied value keep one. Example: Value varied to 4k7 gives 4k7, while an
                // unvaried Comment becomes empty.
                string stringValue = _variation != null
                    && _variation.DM_VariationKind() == TVariationKind.eVariationKind_Alternate
                        ? string.Empty : parameter.DM_Value();
                string variationValue = GetVariantParameter(name, stringValue);
                // This filter ignores case, but the LogicalDesignator and Designator checks below
                // match case exactly.
                if (_neededProperties != null &&
                    !_neededProperties.Any(prop => prop.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
                    continue;
                var id = "partProperty_" + name;
                var prop = new CADProperty(id, name, variationValue, Utils.GetCadParamType(parameter));
                partDefinedProperties.Add(prop);
            }
            if (_neededProperties?.Any(p => string.Equals(p, "LogicalDesignator")) == true)
                partDefinedProperties.Add(new CADProperty("partProperty_" + "LogicalDesignator", "LogicalDesignator",
                    _component.DM_LogicalDesignator()));
            if (_neededProperties?.Any(p => string.Equals(p, "Designator")) == true)
                partDefinedProperties.Add(new CADProperty("partProperty_" + "Designator", "Designator",
                    _component.DM_PhysicalDesignator()));
            // In part-number mode the configured property must hold a non-empty string; otherwise
            // the part is flagged to be skipped, and a non-string value counts as missing.
            if (!_configuration.PartNumberProperty.Equals(_defaultPnProperty))
            {
                var bomProperty = partDefinedProperties.FirstOrDefault(p => p.Name.Equals(_configuration.PartNumberProperty));
                if (!string.IsNullOrEmpty(bomProperty?.Value as string))
                {
                    partDefinedProperties.Add(new CADProperty("bomPartNumber", "Part Number", bomProperty.Value));
                }
                else
                {
                    SkipItem = true;
                }
            }
            if (_configuration.IncludeLibRef)
            {
                partDefinedProperties.Add(new CADProperty("bomProperty", _defaultPnProperty, _component.DM_LibraryReference()));
            }
            // The sheet's parameters go last, as the same objects shared by every part of that
            // sheet.
            if(_parentProperties != null)
                partDefinedProperties.AddRange(_parentProperties);
            return partDefinedProperties;
        }

        /// <summary>
        /// Returns the varied value when the variation has one for this name, the given default
        /// otherwise, and an empty string for an empty name.
        /// </summary>
        private string GetVariantParameter(string name, string defaultValue)
        {
            if (string.IsNullOrEmpty(name)) return string.Empty;
            if (_variation == null) return defaultValue;
            IParameterVariation paramVariation = _variation.DM_FindParameterVariation(name);
            if (paramVariation == null) return defaultValue;
            return paramVariation.DM_VariedValue();
        }
    }
}
