using System.IO;
using SDKImporter.Common;

namespace SDKImporter.KiCad.SCH
{
    /// <summary>
    /// Checks a project file. Its schematic, symbol cache and board are loaded as documents of their
    /// own, found by the project's name.
    /// </summary>
    internal class ProjectLoader : DocumentLoader
    {
        public ProjectLoader(KiCadLib.SCH.ProDocument document) : base(document)
        {
        }

        public override bool LoadFromFile()
        {
            try
            {
                File.ReadAllText(Document.SrcFileName);
            }
            catch (IOException e)
            {
                LogError("Can't read project file '" + Document.SrcFileName + "': " + e.Message);
                return false;
            }
            LogEvent("Project " + Document.SrcFileName + " loaded.");
            return true;
        }
    }
}
