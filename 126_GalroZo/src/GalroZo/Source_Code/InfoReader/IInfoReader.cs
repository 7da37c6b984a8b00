/*
 * Describes a source whose identity, file path, configuration name, documents and project can be
 * read.
 */
namespace GalroZo.Source_Code.InfoReader
{
    using System.Collections.Generic;

    using EDP;

    interface IInfoReader
    {
        string GetSourceId();
        string GetName();
        string GetFilePath();
        string GetConfigurationName();
        IEnumerable<IDocument> GetDocuments();

        IProject GetProject();
    }
}
