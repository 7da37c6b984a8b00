/*
 * Defines the importer's document types for symbol libraries, schematics and projects on top of
 * the shared Document. A schematic is a symbol library with a Schematic attached, so it inherits a
 * list for the symbols it uses. A project points to its root schematic document. The V5 and V6
 * classes add no members; only their type tells the two file formats apart.
 */
using PCB;
using SDKImporter.Common;

namespace KiCadLib.SCH
{
    /// <summary>
    /// A schematic file: a symbol library of the symbols its components use, and its sheets.
    /// </summary>
    abstract class SchDocument : SchLibDocument
    {
        protected SchDocument(SDKImporter.KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
            : base(project, srcFileName, reportOptions)
        {
        }

        /// <summary>
        /// Starts null; the constructor does not set it.
        /// </summary>
        public KiCadSchematic Schematic { get; set; }
    }

    /// <summary>
    /// A symbol library file.
    /// </summary>
    abstract class SchLibDocument : Document
    {
        protected SchLibDocument(SDKImporter.KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
            : base(project, srcFileName, reportOptions)
        {
        }

        public string Version { get; set; }
        public string Generator { get; set; }
        /// <summary>
        /// Virtual and created with the document, so every library starts with an empty list that
        /// is filled in place; a subclass may override the getter.
        /// </summary>
        public virtual SchSymbolList Symbols { get; } = new SchSymbolList();
    }

    class SchLibV5Document : SchLibDocument
    {
        public SchLibV5Document(SDKImporter.KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
            : base(project, srcFileName, reportOptions)
        {
        }
    }

    class SchLibV6Document : SchLibDocument
    {
        public SchLibV6Document(SDKImporter.KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
            : base(project, srcFileName, reportOptions)
        {
        }
    }

    /// <summary>
    /// A project file; its root schematic is the schematic of the same name.
    /// </summary>
    abstract class ProDocument : Document
    {
        protected ProDocument(SDKImporter.KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
            : base(project, srcFileName, reportOptions)
        {
        }

        /// <summary>
        /// Stays null until something assigns it.
        /// </summary>
        public SchDocument RootSchematicDocument { get; set; }
    }

    class ProV5Document : ProDocument
    {
        public ProV5Document(SDKImporter.KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
            : base(project, srcFileName, reportOptions)
        {
        }
    }

    class ProV6Document : ProDocument
    {
        public ProV6Document(SDKImporter.KiCad.Project project, string srcFileName, ILogReportOption reportOptions)
            : base(project, srcFileName, reportOptions)
        {
        }
    }
}
