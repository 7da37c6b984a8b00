/*
 * Identifies image data by the 32-bit Murmur3 hash of its bytes, so two byte arrays with the same
 * hash get equal ids and share one cache entry.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Melnotro.Sch.DataModel.ImageCache
{
    public class ImageId
    {
        private readonly int hash;

        /// <summary>
        /// Hash of a zero-length array; ToString prints it as EmptyId.
        /// </summary>
        public static ImageId Empty { get; } = new ImageId(Array.Empty<byte>());

        public ImageId(byte[] imageData)
        {
            hash = Murmur3.CalculateHash(imageData);
        }

        public ImageId(int hash)
        {
            this.hash = hash;
        }

        [SuppressMessage("Style", "IDE0007:Use implicit type", Justification = "please leave it!")]
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // A plain int is also accepted and compared with the stored hash, and ToString relies
            // on this when it tests against Empty.
            if (obj is int argHash)
            {
                return this.hash == argHash;
            }
            else if (obj is ImageId argImageId)
            {
                return this.hash == argImageId.hash;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return hash;
        }

        public override string ToString()
        {
            return Empty.Equals(this.hash) ? "EmptyId" : $"{this.hash}";
        }
    }
}
