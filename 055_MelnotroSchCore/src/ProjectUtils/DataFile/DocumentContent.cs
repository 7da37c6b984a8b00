using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Core.ProjectUtils.DataFile
{
    /// <summary>
    /// What a sheet loader read from one file: the built schematic, or Loaded false when the file
    /// could not be read.
    /// </summary>
    public class DocumentContent
    {
        public bool Loaded { get; }

        public SchematicData Schematic { get; }

        public DocumentContent(SchematicData schematic)
        {
            Schematic = schematic;
            Loaded = schematic != null;
        }
    }
}
