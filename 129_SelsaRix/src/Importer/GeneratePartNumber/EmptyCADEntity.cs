/*
 * Stands in for a CAD entity that carries only a part number. It keeps the source id and file path
 * of an existing entity. Every other member returns an empty, false, unknown or minimum value, and
 * Properties holds just the part number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelsaRix.Serializer.Model;

namespace SelsaRix.Importer.GeneratePartNumber
{
    public class EmptyCADEntity:ICADEntity
    {
        private readonly string _partNumber;
        private string _sourceId;
        private string _filePath;

        /// <summary>
        /// entity must be non-null, because its SourceId and FilePath are read here.
        /// </summary>
        public EmptyCADEntity(ICADEntity entity, string partNumber)
        {
            _partNumber = partNumber;
            _sourceId = entity.SourceId;
            _filePath = entity.FilePath;
        }
        public string SourceId => _sourceId;
        public string Name => string.Empty;
        public string FilePath => _filePath;
        public CADEntityType Type => CADEntityType.Unknown;
        public string ConfigurationName => string.Empty;
        public bool IsVirtual => false;
        public bool IsPurchased => false;
        public bool IsExcludedFromBOM => false;
        public string BOMExcludReason => string.Empty;
        public string CreatedBy => string.Empty;
        public DateTime CreationTime => DateTime.MinValue;
        public IEnumerable<CADEntityInstance> Items => Enumerable.Empty<CADEntityInstance>();
        /// <summary>
        /// A new one-item list is built on each read, holding partNumber exactly as passed.
        /// </summary>
        public IEnumerable<CADProperty> Properties => new List<CADProperty>
        {
            new CADProperty( "swPartNumber",  "Part Number", _partNumber, CADPropertyType.String)
        };

        public CADReferenceData Thumbnail => null;
        public IEnumerable<CADFileReference> FileReferences => Enumerable.Empty<CADFileReference>();
    }
}
