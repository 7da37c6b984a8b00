/*
 * Two schematic document types that differ in where their symbols come from. The V5 document takes
 * them from a separate symbol-cache library document, which may be assigned only once. The V6
 * document owns its own list, which starts empty. Both report they can be imported only once
 * Schematic is set.
 */
using PCB;
using SDKImporter;
using SDKImporter.Common;
using SDKImporter.KiCad;
using Melnotro.PCB;


namespace KiCadLib.SCH
{
    #region SchV5Document
    class SchV5Document : SchDocument
    {
        SchLibDocument symbolsSchLibDocument;

        public SchV5Document(SDKImporter.KiCad.Project project, string srcFileName, global::PCB.ILogReportOption reportOptions) :
                    base(project, srcFileName, reportOptions)
        {
        }

        public SchLibDocument SymbolsSchLibDocument 
        {
            get { return symbolsSchLibDocument; }
            set {
                // A second assignment throws, so the cache and its log section are added to the
                // report exactly once.
                if (symbolsSchLibDocument != null) { throw new SDKImporter.Common.ImporterException("Schematic symbols cache already defined.");}
                    symbolsSchLibDocument = value;
                    LogReport.AddSection(symbolsSchLibDocument.LogSection);
                }
        }

        /// <summary>
        /// Null until the symbol cache has been assigned.
        /// </summary>
        public override SchSymbolList Symbols { get { return symbolsSchLibDocument?.Symbols; } }

        public override bool CanImport()
        {
            return  (Schematic != null);
        }
    }
    #endregion

    #region SchV6Document
    class SchV6Document : SchDocument
    {
        public SchV6Document(SDKImporter.KiCad.Project project, string srcFileName, global::PCB.ILogReportOption reportOptions) :
                    base(project, srcFileName, reportOptions)
        {
            Symbols = new SchSymbolList();
        }

        public override SchSymbolList Symbols { get; }

        public override bool CanImport()
        {
            return (Schematic != null);
        }
    }
    #endregion
}
