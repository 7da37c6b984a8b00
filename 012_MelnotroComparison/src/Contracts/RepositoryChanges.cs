/*
 * Result contracts: per-document changes give base and target paths and ids, the change kind of an
 * object looked up by handle, a difference count, and output files paired with their format;
 * per-project changes group them under the two project paths.
 */
using System;
using System.Collections.Generic;
using Melnotro.Comparison.Contracts.Report;
using RT_Workspace;

namespace Melnotro.Comparison.Contracts
{
    public interface IDocumentChanges
    {
        string BaseDocumentPath { get; }
        string BaseDocumentId { get; }
        string DocumentPath { get; }
        string DocumentKind { get; }
        string DocumentId { get; }

        ChangesKind GetChangesKind(string objectHandle);
        ChangesKind GetDrawingChangesKind(string objectHandle);

        int DifferenceCount { get; }

        /// <summary>
        /// Each entry pairs an output format with the file name recorded through AddOutputFile.
        /// </summary>
        IEnumerable<Tuple<FileFormat, string>> Outputs { get; }
        void AddOutputFile(FileFormat format, string fileName);
    }

    public interface IProjectChanges
    {
        string BaseProjectPath { get; }
        string ProjectPath { get; }
        IEnumerable<IDocumentChanges> DocumentsChanges { get; }
    }

}
