/*
 * Holds one migration progress report: a description plus processed and total item counts, all set
 * once by the constructor.
 */
using System;

namespace LibraryMigrator.Engine
{
    public class EntityMigrationProgressEventArgs : EventArgs
    {
        public string Description { get; }

        public int ProcessedItemCount { get; }

        public int TotalItemCount { get; }

        /// <summary>
        /// The values are stored without checks, so processed may exceed total, or be negative.
        /// </summary>
        public EntityMigrationProgressEventArgs(string description, int processedItemCount, int totalItemCount)
        {
            Description = description;
            ProcessedItemCount = processedItemCount;
            TotalItemCount = totalItemCount;
        }
    }
}
