using System;

namespace SDKImporter.Common
{
    /// <summary>
    /// How much of a load is done; a handler sets Cancel to stop it.
    /// </summary>
    class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(long totalCount, long processedCount)
        {
            TotalCount = totalCount;
            ProcessedCount = processedCount;
        }

        public long TotalCount { get; }

        public long ProcessedCount { get; }

        public bool Cancel { get; set; }
    }
}
