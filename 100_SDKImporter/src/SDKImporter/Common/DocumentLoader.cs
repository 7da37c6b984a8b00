/*
 * Base of loaders that read a document's file into its model. Subclasses implement LoadFromFile
 * and set MaxTag and LastProcessedTag as they go. They call DoProgress to raise OnProgress, and
 * the logging helpers pass messages to the document.
 */
namespace SDKImporter.Common
{
    /// <summary>
    /// Reads one document's source file into its model, reporting progress as LastProcessedTag of
    /// MaxTag.
    /// </summary>
    internal abstract class DocumentLoader
    {
        protected DocumentLoader(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        public event ProgressDelegate OnProgress;

        protected int LastProcessedTag { get; set; }

        protected int MaxTag { get; set; }

        public abstract bool LoadFromFile();

        protected void DoProgress()
        {
            // With MaxTag 0 no event is raised, and progress is capped at the total, so 120 of 100
            // reports 100.
            if (MaxTag > 0)
            {
                OnProgress?.Invoke(this, new ProgressEventArgs(MaxTag, System.Math.Min(LastProcessedTag, MaxTag)));
            }
        }

        protected void LogError(string message)
        {
            Document.LogError(message);
        }

        protected void LogWarning(string message)
        {
            Document.LogWarning(message);
        }

        protected void LogEvent(string message)
        {
            Document.LogEvent(message);
        }
    }
}
