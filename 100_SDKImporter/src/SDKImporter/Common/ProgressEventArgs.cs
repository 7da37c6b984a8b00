/*
 * Progress report carrying a total count and how many items are done, both fixed when it is
 * created.
 */
using System;

namespace SDKImporter.Common
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int totalCount, int totalProgressed)
        {
            TotalCount = totalCount;
            TotalProgressed = totalProgressed;
        }

        public int TotalCount { get; }

        public int TotalProgressed { get; }
    }
}
