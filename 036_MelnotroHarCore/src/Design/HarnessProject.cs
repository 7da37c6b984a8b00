/*
 * Tracks one harness project: its file path, a version counter and a private collection of harness
 * documents that can be looked up by file path. Removing a schematic logs the project version,
 * runs the internal removal and then signals a schematics content change, whether or not the
 * removal succeeded. Version starts at 1 and rises by one on each ProjectDataChanged call.
 */
using System.Linq;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Har.Base.Design;
using NLog;

namespace Melnotro.Har.Core.Design
{
    public class HarnessProject
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private HarnessDocumentsCollection Documents { get; } = new HarnessDocumentsCollection();

        public string ProjectFilePath { get; private set; }

        public Layer2Id Id { get; }

        public int Version { get; private set; } = 1;

        public HarnessProject(string projectFilePath)
        {
            ProjectFilePath = projectFilePath;
        }

        public HarnessDocument GetDocumentByFilePath(string documentFilePath)
        {
            // The match ignores case, so a path that differs only in letter case finds the same
            // document. Returns null when nothing matches. A document whose FilePath is null makes
            // Equals throw.
            return Documents.Values.FirstOrDefault(document => document.FilePath.Equals(documentFilePath, System.StringComparison.OrdinalIgnoreCase));
        }

        public bool RemoveSchematic(HarnessDocument document)
        {
            // Null input returns false with no logging and no content-change signal.
            if (document == null) { return false; }

            // Placeholder {3} puts the version first; after one ProjectDataChanged call the
            // message starts "(V2) Removing".
            Logger.Debug("(V{3}) Removing SchematicData -> Id:{0}, FilePath:{1}, ProjectDataId:{2}", document.Id, document.FilePath, Id, Version);

            bool result = RemoveSchematicInternal(document);

            SchematicsContentChanged();

            return result;
        }

        public void ProjectDataChanged()
        {
            Version++;
        }

        public void ProjectContentChanged()
        {
            ProjectContentChangedInternal();
        }

        public void UpdateSchematicPathAndName(string oldFilePath, string newFilePath)
        {
        }

        private void ProjectContentChangedInternal(bool forceProjectContentAnalyze = false)
        {
        }

        private void SchematicsContentChanged()
        {
        }

        private bool RemoveSchematicInternal(Base.Design.HarnessDocument document, bool isUpdate = false)
        {
            if (document == null) { return false; }

            return true;
        }

    }
}
