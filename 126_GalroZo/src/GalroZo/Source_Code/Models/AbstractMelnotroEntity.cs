/*
 * Base for entities read from a host object. Subclasses supply the id, name, path, thumbnail,
 * items and properties. This class caches the id, items, properties and thumbnail on first access,
 * and reports fixed values for the configuration, virtual, purchased, BOM and file-reference
 * members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelsaRix.Serializer.Model;

namespace GalroZo.Source_Code.Models
{
    /// <summary>
    /// An entity read from a host object; each part is read once, when it is first asked for.
    /// </summary>
    internal abstract class AbstractMelnotroEntity : ICADEntity
    {
        private string _sourceId;
        private List<CADEntityInstance> _items;
        private List<CADProperty> _properties;
        private CADFileReference _thumbnail;

        /// <summary>
        /// The ?? caching holds only for non-null results: if GetSourceId returns null, it is
        /// called again on every access. Items, Properties and Thumbnail behave the same way.
        /// </summary>
        public string SourceId => _sourceId ?? (_sourceId = GetSourceId());

        /// <summary>
        /// Not cached: every read calls GetName, and FilePath likewise calls GetFilePath each time.
        /// </summary>
        public string Name => GetName();

        public string FilePath => GetFilePath();

        public abstract CADEntityType Type { get; }

        public string ConfigurationName => null;

        public bool IsVirtual => false;

        public bool IsPurchased => false;

        public bool IsExcludedFromBOM => false;

        public string BOMExcludReason => null;

        /// <summary>
        /// This is the user running the current process, not the file's author.
        /// </summary>
        public string CreatedBy => Environment.UserName;

        /// <summary>
        /// Checks the file system on every access; a missing file gives DateTime.MinValue.
        /// </summary>
        public DateTime CreationTime => File.Exists(FilePath) ? File.GetCreationTime(FilePath) : DateTime.MinValue;

        public IEnumerable<CADEntityInstance> Items => _items ?? (_items = GetItems());

        public IEnumerable<CADProperty> Properties => _properties ?? (_properties = GetProperties());

        public CADReferenceData Thumbnail => _thumbnail ?? (_thumbnail = GetThumbnail());

        public IEnumerable<CADFileReference> FileReferences => null;

        protected abstract string GetSourceId();

        protected abstract string GetName();

        protected abstract string GetFilePath();

        protected abstract CADFileReference GetThumbnail();

        protected abstract List<CADEntityInstance> GetItems();

        protected abstract List<CADProperty> GetProperties();
    }
}
