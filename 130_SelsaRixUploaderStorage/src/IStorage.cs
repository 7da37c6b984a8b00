using System;
using System.Collections.Generic;

namespace SelsaRix.UploaderStorage
{
    /// <summary>
    /// A cloud storage the uploader sends files to: Upload returns the file's id there, Share its
    /// web link, and SetReferences links a request's files together once all are uploaded.
    /// </summary>
    public interface IStorage : IDisposable
    {
        EStorageType Type { get; }

        string Upload(IStorageFile sFile, string projectName);

        string Share(IStorageFile sFile);

        void SetReferences(IEnumerable<IStorageFile> references);
    }
}
