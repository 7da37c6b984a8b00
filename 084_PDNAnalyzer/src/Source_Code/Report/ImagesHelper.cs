/*
 * Keeps the images of a report as numbered PNG files in a cache folder, alongside an ordered list
 * of their descriptions. AddImage and MakeScreenshotFromCanvas share one counter that supplies
 * both the file name and the number in the caption. Removing an image moves its description to a
 * pending list, and DeleteMarkedImages erases those files later. Save recreates the result folder,
 * copies every stored image into it, then drops and deletes the NoManaged ones, so only managed
 * images survive the call. The constructor and Reset wipe the cache folder.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using PDNA.Common;
using Melnotro.Controls.Wpf;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace PDNAnalyzer.Source_Code.Report
{
    public class ImagesHelper
    {
        /// <summary>
        /// Per-image record. FullFilePath points into the cache folder, and RelativeFilePath is
        /// "Images" plus the file name, for paths inside the saved report.
        /// </summary>
        public class ImageDescription
        {
            public string Caption { get; set; }
            public object AssotiatedObject { get; set; }
            public Messages.SimulationReportMessageBase AdditionalInfoObject { get; set; }
            public string FullFilePath { get; set; }
            public string RelativeFilePath { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
            public ManagingType Managing { get; set; }
        }

        private const string CacheFolderName = "ImagesCache";
        private const string ImagesFolderName = "Images";
        private const string ImageExtension = ".png";

        public enum ManagingType
        {
            NoManaged,
            ManagedAsScreenshot,
            ManagedAsProbeResult
        }

        /// <summary>
        /// Incremented before each new image, so the first image is number 1. It is only set back
        /// to zero by Reset, which also empties the folder, so file names never collide while files
        /// remain in the cache.
        /// </summary>
        int counter;

        private string cacheFolderPath;

        /// <summary>
        /// Order in this list is the order images are reported in; SwitchImagesOrdering changes it.
        /// </summary>
        public List<ImageDescription> StoredImages { get; private set; }
        public List<ImageDescription> ImagesToDeleting { get; private set; }
       
        public ScreenshotsHelper ScreenshotsHelper { get; private set; }

        public int EndToEndAuxiliaryCounter { get; private set; }

        public ImagesHelper(ScreenshotsHelper screenshotsHelper, string imagesCacheFolder)
        {
            ScreenshotsHelper = screenshotsHelper;

            StoredImages = new List<ImageDescription>();
            ImagesToDeleting = new List<ImageDescription>();

            // The cache is a subfolder "ImagesCache" under the given folder. It is deleted and
            // recreated here, so any earlier images there are lost.
            cacheFolderPath = imagesCacheFolder + Path.DirectorySeparatorChar + CacheFolderName;
            ReinitFolder(cacheFolderPath);
        }

        /// <summary>
        /// Only moves the record between lists; the file remains on disk until DeleteMarkedImages
        /// runs.
        /// </summary>
        public void MarkImageAsDeleted(ImageDescription description)
        {
            ImagesToDeleting.Add(description);
            StoredImages.Remove(description);
        }
        /// <summary>
        /// Deleted entries are collected first and removed after the loop, because changing
        /// ImagesToDeleting while enumerating it throws. A file that fails with IOException stays
        /// listed and is retried on the next call; other exceptions propagate.
        /// </summary>
        public void DeleteMarkedImages()
        {
            List<ImageDescription> processedItems = new List<ImageDescription>();

            foreach (var imageDescription in ImagesToDeleting)
            {
                try
                {
                    File.Delete(imageDescription.FullFilePath);
                    processedItems.Add(imageDescription);
                }
                catch (IOException) { }
            }

            foreach (var imageDescription in processedItems)
            {
                ImagesToDeleting.Remove(imageDescription);
            }
        }


        public ImageDescription AddImage(System.Drawing.Bitmap bmp, string caption, object assotiatedObject, ManagingType managingType)
        {
            counter++;
            ImageDescription description = new ImageDescription();

            // caption is a format string whose {0} receives the counter text. Example: "Probe {0}"
            // with counter 7 becomes "Probe " followed by IntToStrWidthLength(7, 3).
            description.Caption = string.Format(caption, StringUtils.IntToStrWidthLength(counter, 3));
            description.AssotiatedObject = assotiatedObject;
            description.Width = bmp.Width;
            description.Height = bmp.Height;
            description.Managing = managingType;

            string fileName = StringUtils.IntToStrWidthLength(counter, 3) + ImageExtension;
            description.RelativeFilePath = ImagesFolderName + Path.DirectorySeparatorChar + fileName;
            description.FullFilePath = cacheFolderPath + Path.DirectorySeparatorChar + fileName;

            bmp.Save(description.FullFilePath, System.Drawing.Imaging.ImageFormat.Png);

            StoredImages.Add(description);
            return description;
        }

        /// <summary>
        /// Returns null for a null canvas without consuming a counter value. The network name
        /// string is stored as AssotiatedObject, and the image is NoManaged, so Save removes it
        /// from the list and cache.
        /// </summary>
        public ImageDescription MakeScreenshotFromCanvas(Canvas canvas, string caption, string networkName)
        {
            if (canvas == null)
                return null;

            counter++;
            ImageDescription description = new ImageDescription();

            description.Caption = StringUtils.IntToStrWidthLength(counter, 3) + ": " + caption;
            description.AssotiatedObject = networkName;
            description.Width = (int)canvas.RenderSize.Width;
            description.Height = (int)canvas.RenderSize.Height;
            description.Managing = ManagingType.NoManaged;

            string fileName = StringUtils.IntToStrWidthLength(counter, 3) + ImageExtension;
            description.RelativeFilePath = ImagesFolderName + Path.DirectorySeparatorChar + fileName;
            description.FullFilePath = cacheFolderPath + Path.DirectorySeparatorChar + fileName;

            // Size comes from RenderSize truncated to int at 96 DPI. A canvas of zero width or
            // height makes the bitmap constructor throw.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)canvas.RenderSize.Width, (int)canvas.RenderSize.Height, 96d, 96d, System.Windows.Media.PixelFormats.Default);
            rtb.Render(canvas);

            var crop = new CroppedBitmap(rtb,
                new Int32Rect(0,
                    0,
                    (int)canvas.RenderSize.Width,
                    (int)canvas.RenderSize.Height));

            var pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(crop));
            using (var fs = System.IO.File.OpenWrite(description.FullFilePath))
            {
                pngEncoder.Save(fs);
            }

            StoredImages.Add(description);
            return description;
        }

        /// <summary>
        /// Compares by reference, since ImageDescription does not override ==. Returns -1 when the
        /// image is not in StoredImages.
        /// </summary>
        public int FindImageOrderIndex(ImageDescription im)
        {
            int i = 0;
            foreach (var image in StoredImages)
            {
                if (image == im)
                {
                    return i;
                }
                ++i;
            }
            return -1;
        }

        /// <summary>
        /// Both images must be stored. A -1 index from FindImageOrderIndex makes the list indexer
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public void SwitchImagesOrdering(ImageDescription im1, ImageDescription im2)
        {
            int im1Index = FindImageOrderIndex(im1);
            int im2Index = FindImageOrderIndex(im2);

            StoredImages[im2Index] = im1;
            StoredImages[im1Index] = im2;
        }

        /// <summary>
        /// == on two object-typed values is reference equality, so a string key only matches the
        /// same string instance. With no managingTypes passed, nothing matches and the result is
        /// empty.
        /// </summary>
        public List<ImageDescription> FilterStoredImagesByAssotiatedObject(object assotiatedObject, params ManagingType[] managingTypes)
        {
            List<ImageDescription> result = new List<ImageDescription>();
            foreach (var image in StoredImages)
            {
                if (managingTypes.Contains(image.Managing) &&
                    image.AssotiatedObject == assotiatedObject)
                {
                    result.Add(image);
                }
            }
            return result;
        }

        /// <summary>
        /// Recursive delete, so everything inside the folder, including subfolders, is removed
        /// before it is recreated empty.
        /// </summary>
        private void ReinitFolder(string folderName)
        {
            if (Directory.Exists(folderName))
            {
                Directory.Delete(folderName, true);
            }
            Directory.CreateDirectory(folderName);
        }

        public void Reset()
        {
            counter = 0;
            EndToEndAuxiliaryCounter = 0;

            StoredImages.Clear();
            ImagesToDeleting.Clear();
            ReinitFolder(cacheFolderPath);
        }

        /// <summary>
        /// Pre-increment, so the first call after construction or Reset returns 1.
        /// </summary>
        public int IncreaseAndGetEndToEndAuxiliaryCounter()
        {
            EndToEndAuxiliaryCounter++;
            return EndToEndAuxiliaryCounter;
        }
        public void Save(string resultFolderPath)
        {
            // The result folder is wiped first, so the per-image File.Exists check below only
            // finds files written earlier in this same loop.
            ReinitFolder(resultFolderPath);

            List<ImageDescription> unmanagedImages = new List<ImageDescription>();

            foreach (var image in StoredImages)
            {
                string toFile = resultFolderPath + Path.DirectorySeparatorChar + Path.GetFileName(image.FullFilePath);

                if (File.Exists(toFile))
                {
                    try {
                        File.Delete(toFile);
                    }
                    catch (IOException) { }
                }

                if (!Directory.Exists(resultFolderPath))
                {
                    Directory.CreateDirectory(resultFolderPath);
                }
                try
                {
                    File.Copy(image.FullFilePath, toFile);
                }
                catch (Exception)
                {
                    // A failed copy shows a message and the loop continues, so one bad file does
                    // not stop the rest.
                    Melnotro.Controls.Wpf.MessageBox.Show("Error while trying to access the file: " + Path.GetFileName(image.FullFilePath), "Error!", MessageBoxButton.OK, MessageBoxImage.Hand);
                }

                if (image.Managing == ManagingType.NoManaged)
                {
                    unmanagedImages.Add(image);
                }
            }

            // Marking happens after the loop because MarkImageAsDeleted removes from StoredImages,
            // which the loop above enumerates.
            foreach (var image in unmanagedImages)
            {
                MarkImageAsDeleted(image);
            }
            DeleteMarkedImages();
        }
    }
}
