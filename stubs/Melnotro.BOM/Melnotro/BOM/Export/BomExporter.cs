// Stand-in for the host BOM engine's Melnotro.BOM.Export.BomExporter: a named format that makes a new implementation for each export.
using System;
using System.IO;
using System.Linq;

namespace Melnotro.BOM.Export
{
    public class BomExporter<TImpl> : IBomExporter where TImpl : BomExporterImpl
    {
        private readonly Func<TImpl> implementationFactory;

        public BomExporter(string name, string description, string[] fileExtensions, bool hidden, Func<TImpl> implementationFactory)
        {
            Name = name;
            Description = description;
            FileExtensions = fileExtensions;
            Hidden = hidden;
            this.implementationFactory = implementationFactory;
        }

        public string Name { get; }

        public string Description { get; }

        public string[] FileExtensions { get; }

        /// <summary>Kept from the export dialog's list of formats.</summary>
        public bool Hidden { get; }

        public virtual string GetOutputFileExtension(IBomExportConfiguration configuration) => FileExtensions.First();

        public string[] Export(IBomManager manager, IBomExportConfiguration configuration, IProgressCallback progress) =>
            Create(manager, configuration, progress).Export();

        public void Export(IBomManager manager, Stream stream, IBomExportConfiguration configuration) =>
            Create(manager, configuration, new BomExportProgress()).Export(stream);

        private TImpl Create(IBomManager manager, IBomExportConfiguration configuration, IProgressCallback progress)
        {
            var implementation = implementationFactory();
            implementation.Manager = manager;
            implementation.Configuration = configuration ?? new BomExportConfiguration();
            implementation.Progress = progress ?? new BomExportProgress();
            return implementation;
        }
    }
}
