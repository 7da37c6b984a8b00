using System.Collections.Generic;

namespace SelsaRix.UploaderStorage.ForgeOss
{
    /// <summary>
    /// An object stored in a bucket; ObjectId is its URN.
    /// </summary>
    public class ForgeBucketObject
    {
        public string BucketKey { get; set; }

        public string ObjectId { get; set; }

        public string ObjectKey { get; set; }
    }

    /// <summary>
    /// The root file of a 3D view translation and the files it references, as a tree.
    /// </summary>
    public class ForgeRefContainer
    {
        public string Filename { get; set; }

        public string Urn { get; set; }

        public List<ForgeReference> References { get; set; }
    }

    public class ForgeReference
    {
        public string FileName { get; set; }

        public string Urn { get; set; }

        public List<ForgeReference> References { get; set; }
    }
}
