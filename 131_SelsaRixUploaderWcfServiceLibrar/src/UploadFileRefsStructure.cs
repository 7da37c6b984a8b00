/*
 * Payload that SetSelsaRixReference serializes to JSON for UpdateFileRefs: a list of items, each
 * pairing a sourceId with its file references (property name, file name and link).
 */
using System.Collections.Generic;

namespace SelsaRix.UploaderWcfServiceLibrary
{
    class UploadFileRefsStructure
    {
        public class ReferenceItem
        {
            public string sourceId;
            public List<FileReference> fileRefs = new List<FileReference>();
        }

        public class FileReference
        {
            public string propertyName;
            public string fileName;
            public string fileLink;
        }

        public List<ReferenceItem> items = new List<ReferenceItem>();
    }
}
