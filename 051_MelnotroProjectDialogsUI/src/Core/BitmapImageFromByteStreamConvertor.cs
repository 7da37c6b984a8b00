/*
 * Decodes an image byte array into a frozen BitmapImage.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace Melnotro.ProjectDialogs.UI.Core
{
    public static class BitmapImageFromByteStreamConvertor
    {
        public static BitmapImage Convert(byte[] array)
        {
            using (var stream = new MemoryStream(array))
            {
                var image = new BitmapImage();

                image.BeginInit();
                // With OnLoad, EndInit reads the whole stream, so the image still works after the
                // using block disposes it. Freezing the image lets other threads use it.
                image.CacheOption = BitmapCacheOption.OnLoad;

                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();

                return image;
            }
        }
    }
}
