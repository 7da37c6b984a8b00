using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using Melnotro.Sch.DataModel.EngineObjects.Utils.Images;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.ImageCache
{
    /// <summary>
    /// Process-wide cache of decoded pictures keyed by a hash of their raw bytes; each entry holds
    /// the picture as stored plus the other orientations of the same picture that are known.
    /// </summary>
    public class ImageCache
    {
        public static ImageCache Instance { get; } = new ImageCache();

        /// <summary>
        /// The inner dictionary maps an orientation to the cache item for that orientation, so one
        /// key can reach every rotated form without decoding again.
        /// </summary>
        private readonly Dictionary<ImageId, (ImageCacheItem origImage, Dictionary<TRotationBy90, ImageCacheItem> rotatedImages)> cache;

        private ImageCache()
        {
            cache = new Dictionary<ImageId, (ImageCacheItem, Dictionary<TRotationBy90, ImageCacheItem>)>();
        }

        /// <summary>
        /// Input is picture name, then orientation, then the bytes and every schematic image that
        /// uses them. Every schematic image gets an id even when decoding fails; only decoded
        /// pictures enter the cache.
        /// </summary>
        public void ProcessFromImport(Dictionary<string, Dictionary<TRotationBy90, (byte[], List<SchDataImage>)>> dataToProcess)
        {
            var orientationImageIdMapping = new Dictionary<TRotationBy90, ImageId>();
            foreach (string imageName in dataToProcess.Keys)
            {
                // The mapping is reused across names, so it is cleared to keep orientations of one
                // picture from linking to another.
                orientationImageIdMapping.Clear();
                foreach (TRotationBy90 orientation in dataToProcess[imageName].Keys)
                {
                    (byte[] imageBytes, List<SchDataImage> schDataImages) = dataToProcess[imageName][orientation];
                    byte[] rawImgBytes = GetRawImageData(imageBytes, orientation, out string imgFormat, out string errorMessage);

                    // When the raw data cannot be extracted the id falls back to the hash of the
                    // bytes as given, so the same broken input always gets the same id.
                    ImageId imageId = String.IsNullOrEmpty(errorMessage) ? new ImageId(rawImgBytes) : new ImageId(imageBytes);
                    schDataImages.ForEach(i => i.SetImageId(imageId));

                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        lock (cache)
                        {
                            // A picture already cached is skipped and also left out of the
                            // orientation mapping, so it gains no links to the other orientations
                            // of this import.
                            if (cache.ContainsKey(imageId))
                            {
                                // image already exists
                                continue;
                            }

                            orientationImageIdMapping.Add(orientation, imageId);
                            cache.Add(imageId, (new ImageCacheItem(imageId, rawImgBytes, imgFormat, orientation), new Dictionary<TRotationBy90, ImageCacheItem>()));
                        }
                    }
                }

                // we had imported all orientations of the image,
                // so now we need to go over all orientations and store all the orientations of image in the cache,
                // for each orientation we will store corresponding image
                foreach (TRotationBy90 rotation in orientationImageIdMapping.Keys)
                {
                    ImageId rotatedImageId = orientationImageIdMapping[rotation];
                    // Only the rotation dictionary is changed here; because it is a reference, it
                    // updates the cached tuple without writing it back.
                    if (cache.TryGetValue(rotatedImageId, out var cacheValue))
                    {
                        foreach (KeyValuePair<TRotationBy90, ImageId> pair in orientationImageIdMapping.Where(x => x.Key != rotation))
                        {
                            if (!cacheValue.rotatedImages.ContainsKey(pair.Key))
                            {
                                cacheValue.rotatedImages.Add(pair.Key, cache[pair.Value].origImage);
                            }
                        }
                    }
                }
            }
        }

        public byte[] GetImageDataForExport(ImageId imageId)
        {
            if (cache.TryGetValue(imageId, out var image))
            {
                return image.origImage.GetDataForExport();
            }
            // An id that is not cached exports as an empty array, never null.
            return Array.Empty<byte>();
        }

        public ImageBase GetImage(ImageId imageId, out string errorMessage)
        {
            errorMessage = string.Empty;
            ImageBase img = null;
            if (cache.TryGetValue(imageId, out var image))
            {
                img = GetImageFromItemCache(image.origImage, imageId, out errorMessage);
            }

            return img;
        }

        /// <summary>
        /// Rotates the image
        /// </summary>
        /// <param name="origImageId">The id of the original which will be rotated</param>
        /// <param name="rotateBy">The angle with appropriate orientation to rotate</param>
        /// <param name="errorMessage">Error while rotating the image</param>
        /// <returns>The rotated image</returns>
        public ImageBase GetRotatedImage(ImageId origImageId, TRotationBy90 rotateBy, out string errorMessage)
        {
            // The id must already be cached; the indexer throws otherwise.
            var origImageData = cache[origImageId];
            var origOrientation = origImageData.origImage.Orientation;
            // The wanted orientation is worked out from the stored orientation, so a rotation
            // already linked is returned without decoding a new picture.
            var rotatedOrientation = origOrientation.RotateLeft(rotateBy);

            if (origImageData.rotatedImages.TryGetValue(rotatedOrientation, out ImageCacheItem img))
            {
                return GetImageFromItemCache(img, img.ImageId, out errorMessage);
            }

            // Decoding may remove the entry from the cache when it fails; nothing is rotated then.
            var image = GetImageFromItemCache(cache[origImageId].origImage, origImageId, out string errMessage);
            if (image == null)
            {
                errorMessage = errMessage;
                return null;
            }
            ImageId rotatedImageId = image.RotateImage(rotateBy, out errorMessage);
            // An empty id means the rotation produced no picture.
            if (rotatedImageId.Equals(ImageId.Empty))
            {
                return null;
            }
            // A rotation that gives identical bytes, and so the same id, adds no links.
            if (!origImageId.Equals(rotatedImageId))
            {
                // Links go both ways: the original gets the new orientation and the rotated
                // picture gets the original's orientation.
                AddRotatedToCache(origImageId, rotatedOrientation, cache[rotatedImageId].origImage);
                AddRotatedToCache(rotatedImageId, origOrientation, origImageData.origImage);
                // All images with the same ImageId that was rotated, need to add rotated images as well to the relevant exist origImg key
                // This is needed in cases we imported few rotations of image (bundle), and rotate one of them
                foreach (var rotatedImgKeyValue in cache[origImageId].rotatedImages.Where(i => !i.Value.ImageId.Equals(origImageId) && !i.Value.ImageId.Equals(rotatedImageId)))
                {
                    AddRotatedToCache(rotatedImgKeyValue.Value.ImageId, rotatedOrientation, cache[rotatedImageId].origImage);
                    AddRotatedToCache(rotatedImageId, rotatedImgKeyValue.Key, rotatedImgKeyValue.Value);
                }
            }

            return GetImage(rotatedImageId, out errorMessage);
        }

        public ImageBase GetImage(Stream stream, string imageFormat, TRotationBy90 orientation, out string errorMessage)
        {
            // The whole stream is read in one call and its length must fit in an int.
            var array = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(array, 0, (int)stream.Length);
            ImageId imageId = new ImageId(array);
            // A picture not yet cached is only wrapped here; GetImageFromItemCache adds it once it
            // decodes.
            if (!cache.TryGetValue(imageId, out var image))
            {
                image.origImage = new ImageCacheItem(imageId, array, imageFormat, orientation);
            }

            return GetImageFromItemCache(image.origImage, imageId, out errorMessage);
        }

        /// <summary>
        /// Gets the raw data of an image stream and its image format
        /// </summary>
        /// <param name="data">The image stream to process</param>
        /// <param name="rotation">The orientation with which we want to rotate</param>
        /// <param name="imageFormat">The format of the image</param>
        /// <param name="errorMessage">Error while trying to get the info of the image</param>
        /// <returns>The byte array of the raw data and image format, in case of error an empty array if the image format is unknow</returns>
        private static byte[] GetRawImageData(byte[] data, TRotationBy90 rotation, out string imageFormat, out string errorMessage)
        {
            errorMessage = string.Empty;
            // for bitmaps we support more than one format (e.g. .gif)
            imageFormat = "TBitmap";
            if (data.Length == 0)
            {
                return Array.Empty<byte>();
            }
            using (var memoryStream = new MemoryStream(data))
            {
                memoryStream.Position = 0;
                System.Drawing.Image image;
                try
                {
                    image = System.Drawing.Image.FromStream(memoryStream);
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                    return Array.Empty<byte>();
                }

                using (var outStream = new MemoryStream())
                {
                    image.Save(outStream, image.RawFormat);
                    var position = outStream.Length;
                    image.Dispose();
                    // Re-saving gives the size of the leading picture alone; if that covers all
                    // the input there is no trailing class name and data, so the input is returned
                    // as it is.
                    if (position >= memoryStream.Length)
                    {
                        return data;
                    }

                    memoryStream.Position = position;
                    // The trailing layout is one length byte, that many UTF-8 bytes of class name,
                    // then the picture data in that class.
                    int imageClassLength = memoryStream.ReadByte();

                    if (memoryStream.Length <= memoryStream.Position + imageClassLength)
                    {
                        // Metafile was saved in bitmap without raw data
                        long len = Math.Min(position, memoryStream.Length);
                        byte[] arr = new byte[len];
                        memoryStream.Position = 0;
                        memoryStream.Read(arr, 0, (int)len);
                        return arr;
                    }

                    var imageClass = new byte[imageClassLength];
                    memoryStream.Read(imageClass, 0, imageClassLength);
                    imageFormat = Encoding.UTF8.GetString(imageClass);

                    using (var stream = new MemoryStream())
                    {
                        memoryStream.CopyTo(stream);
                        stream.Position = 0;

                        try
                        {
                            if (ImageBase.IsValidImageStream(stream, imageFormat))
                            {
                                // For metafiles the orientation is appended as one byte, so
                                // identical metafile bytes in different orientations hash to
                                // different ids.
                                if (imageFormat.Equals("TMetafile", StringComparison.OrdinalIgnoreCase))
                                {
                                    stream.Position = stream.Length;
                                    stream.WriteByte((byte)rotation);
                                }
                                var rawImageData = new byte[stream.Length];
                                stream.Position = 0;
                                stream.Read(rawImageData, 0, (int)stream.Length);
                                return rawImageData;
                            }
                        }
                        catch (Exception ex)
                        {
                            errorMessage = ex.Message;
                        }
                        // if we cannot parse image, try to save as bitmap
                        var bmpData = new byte[outStream.Length];
                        outStream.Position = 0;
                        outStream.Read(bmpData, 0, (int)outStream.Length);
                        imageFormat = "TBitmap";
                        return bmpData;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a rotated image to cache
        /// </summary>
        /// <param name="orgImageId">The id of the original image</param>
        /// <param name="orientation">The orientation of the rotated image to add</param>
        /// <param name="rotatedItem">The rotated image item to add</param>
        private void AddRotatedToCache(ImageId orgImageId, TRotationBy90 orientation, ImageCacheItem rotatedItem)
        {
            // For an id that is not cached the rotation goes into a new dictionary that is never
            // stored, so nothing is kept.
            if (!cache.TryGetValue(orgImageId, out var origImageWithRotations))
            {
                origImageWithRotations.rotatedImages = new Dictionary<TRotationBy90, ImageCacheItem>();
            }
            origImageWithRotations.rotatedImages[orientation] = rotatedItem;
        }

        private ImageBase GetImageFromItemCache(ImageCacheItem itemCache, ImageId imageId, out string errorMessage)
        {
            var image = itemCache.GetImage(out errorMessage);
            // A picture that fails to decode is dropped from the cache; from then on it exports as
            // an empty array.
            if (image == null && !String.IsNullOrEmpty(errorMessage))
            {
                // removing from the cache because we cannot parse it from current stream and currently we dont want to save the image in case of error.
                // from this point the image will be exported as empty image. 
                cache.Remove(imageId);
            }
            else if (image != null && string.IsNullOrEmpty(errorMessage))
            {
                // We've managed to parse the raw data, we can add fixed data to the cache
                if (!cache.ContainsKey(imageId))
                {
                    cache.Add(imageId, (itemCache, new Dictionary<TRotationBy90, ImageCacheItem>()));
                }
            }

            return image;
        }

        [SuppressMessage("Performance", "CA1822:Mark members as static",
       Justification = "For debug purposes")]
        public IReadOnlyCollection<ImageId> DebugGetAllImagesIds()
        {
            return cache.Keys;
        }

        [SuppressMessage("Performance", "CA1822:Mark members as static",
            Justification = "For debug purposes")]
        public ImageCacheItem DebugGetItem(ImageId imageId)
        {
            cache.TryGetValue(imageId, out var item);
            return item.origImage;
        }

        [SuppressMessage("Performance", "CA1822:Mark members as static", 
           Justification = "For debug purposes")]
        public int DebugItemsCount()
        {
            return cache.Count;
        }

        [SuppressMessage("Performance", "CA1822:Mark members as static",
           Justification = "For debug purposes")]
        public Dictionary<TRotationBy90, ImageCacheItem> DebugRotatedImages(ImageId imageId)
        {
            cache.TryGetValue(imageId, out var item);
            return item.rotatedImages;
        }
    }
}
