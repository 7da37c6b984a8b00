// Stand-in for the SelsaRix serializer's SelsaRix.Serializer.Model.ICADEntity.
using System;
using System.Collections.Generic;

namespace SelsaRix.Serializer.Model
{
    /// <summary>
    /// A part, assembly or document of a CAD tool as the serializer reads it.
    /// </summary>
    public interface ICADEntity
    {
        string SourceId { get; }
        string Name { get; }
        string FilePath { get; }
        CADEntityType Type { get; }
        string ConfigurationName { get; }
        bool IsVirtual { get; }
        bool IsPurchased { get; }
        bool IsExcludedFromBOM { get; }
        string BOMExcludReason { get; }
        string CreatedBy { get; }
        DateTime CreationTime { get; }
        IEnumerable<CADEntityInstance> Items { get; }
        IEnumerable<CADProperty> Properties { get; }
        CADReferenceData Thumbnail { get; }
        IEnumerable<CADFileReference> FileReferences { get; }
    }
}
