/*
 * Contract for comparing two workspace documents into a set of document changes.
 */
using System;
using RT_Workspace;

namespace Melnotro.Comparison.Contracts
{
    public interface IDocumentComparer
    {
        IDocumentChanges Compare(IDocument document1, IDocument document2);
    }
}
