/*
 * Renders a small PNG preview of a schematic or PCB document. Execute checks the source, clears
 * any old destination file, ensures the destination folder exists and picks a renderer by document
 * kind. GeneratePreview opens the document hidden when it isn't already open, runs the renderer,
 * and closes only what it opened. Both renderers fit the image into the requested size while
 * keeping the source aspect ratio. Success is judged by whether the destination file exists
 * afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using GraphicalInterface;
using GraphicalViewConfigurationInterface;
using PCBInterfaces;
using RT_ClientServerInterface;
using RT_PCB;
using rt_basic;
using Image = System.Drawing.Image;

namespace Melnotro.ProjectDialogs.X2
{
    public static class PreviewGenerator
    {
        public static bool Execute(string sourceFilePath, string destinationFilePath, Size size)
        {
            if (!File.Exists(sourceFilePath))
                return false;

            // Deleting first matters because the renderers report success through File.Exists on
            // the destination, so a stale file would otherwise read as success.
            if (File.Exists(destinationFilePath))
                File.Delete(destinationFilePath);

            var directory = Path.GetDirectoryName(destinationFilePath);
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            var kind = DXP.GlobalVars.Client.GetDocumentKindFromDocumentPath(sourceFilePath);
            // Only the kinds "SCH" and "PCB" have renderers; any other kind returns false without
            // opening the document.
            switch (kind)
            {
                case "SCH":
                    return GeneratePreview(sourceFilePath, "SCH", destinationFilePath, size, GenerateSchPreviewFunc);
                case "PCB":
                    return GeneratePreview(sourceFilePath, "PCB", destinationFilePath, size, GeneratePcbPreviewFunc);
                default:
                    return false;
            }
        }

        private static bool GeneratePreview(string sourceFilePath, string sourceFileKind, string destinationFilePath, Size size, GeneratePreviewFunc func)
        {
            try
            {
                var document = DXP.GlobalVars.Client.GetDocumentByPath(sourceFilePath);
                // Remembered so the finally block closes the document only when this method opened
                // it, leaving a document the user already has open in place.
                var documentAlreadyOpened = document != null;

                if (document == null)
                    document = DXP.GlobalVars.Client.OpenDocumentShowOrHide(sourceFileKind, sourceFilePath, false);
                if (document == null)
                    return false;

                try
                {
                    return func(document, destinationFilePath, size);
                }
                finally
                {
                    if (!documentAlreadyOpened)
                        DXP.GlobalVars.Client.CloseDocument(document);
                }
            }
            catch
            {
                // Any exception from opening, rendering or closing becomes a plain false result.
                return false;
            }
        }

        private static bool GenerateSchPreviewFunc(IServerDocument document, string destinationFilePath, Size size)
        {
            var previewableDocument = document as IPreviewableDocument;
            if (previewableDocument == null)
                return false;

            var previewManager = DXP.GlobalVars.Client.GetDocumentPreviewManager();
            if (previewManager == null)
                return false;

            var previewImage = previewManager.CreatePreviewImage();
            if (!previewableDocument.GenerateDocumentPreview(previewImage))
                return false;

            var handle = previewImage.CreateFullsizePictureBitmap();
            // A zero handle means no bitmap was produced.
            if (handle == 0)
                return false;

            SaveBitmap(destinationFilePath, size, handle);
            return File.Exists(destinationFilePath);
        }

        private static bool GeneratePcbPreviewFunc(IServerDocument document, string destinationFilePath, Size size)
        {
            var pcbDocumentInterface = document as IPCBDocumentInterface;
            if (pcbDocumentInterface == null)
                return false;
            var iBoard = pcbDocumentInterface.GetIBoard();
            if (iBoard == null)
                return false;
            var graphicalView = iBoard.GetState_MainGraphicalView();
            var pcbGraphicalView = graphicalView as IPCBGraphicalViewInterface;
            var isDefaultOverride = false;
            // The board is rendered with the view toggled to 3D when it is currently 2D. The flag
            // makes the finally block toggle it back and refresh, so the user's view mode is
            // restored even if rendering throws.
            if (!graphicalView.Is3D())
            {
                var newSetting = pcbGraphicalView.SwitchBetween2D3D();
                pcbGraphicalView.SetState_ViewConfiguration(newSetting);
                iBoard.Update_PCBGraphicalView(true, true);
                isDefaultOverride = true;
            }

            try
            {
                var viewSetting = pcbGraphicalView.GetState_ViewConfiguration();
                // Both ends of the workspace gradient are set to white so the backdrop is one
                // uniform color before MakeTransparent is applied.
                var whiteColor = RGBtoInt(255, 255, 255);
                viewSetting.SetState_WorkspaceBeginColor(whiteColor);
                viewSetting.SetState_WorkspaceEndColor(whiteColor);
                pcbGraphicalView.SetState_ViewConfiguration(viewSetting);

                graphicalView.ZoomBoard();
                int width, height;
                graphicalView.GetState_WindowSize(out width, out height);
                var pictureSize = CalculateImageSize(new Size(width, height), size);
                // Source and destination rectangles are the same, so the view is drawn at the
                // fitted size starting at the origin.
                var rt = new TRect { Left = 0, Top = 0, Right = pictureSize.Width, Bottom = pictureSize.Height };
                var bitmap = new Bitmap(pictureSize.Width, pictureSize.Height);
                var graphics = System.Drawing.Graphics.FromImage(bitmap);
                // The device context is released in finally, because a Graphics object cannot be
                // used for other drawing while it holds its HDC.
                var hdc = graphics.GetHdc();
                try
                {
                    graphicalView.RenderToDC(hdc, rt.Right - rt.Left, rt.Bottom - rt.Top, rt, rt);
                }
                finally
                {
                    graphics.ReleaseHdc(hdc);
                }
                bitmap.MakeTransparent();
                bitmap.Save(destinationFilePath, ImageFormat.Png);
            }
            finally
            {
                if (isDefaultOverride)
                {
                    var newSetting = pcbGraphicalView.SwitchBetween2D3D();
                    pcbGraphicalView.SetState_ViewConfiguration(newSetting);
                    iBoard.Update_PCBGraphicalView(true, true);
                }
            }
            return File.Exists(destinationFilePath);
        }

        private static void SaveBitmap(string destinationFilePath, Size size, uint hbitmap)
        {
            // The bitmap taken from the handle is scaled with bilinear interpolation into the
            // fitted size. It is then saved as PNG with its default background color made
            // transparent.
            using (var bmp = Image.FromHbitmap(new IntPtr(hbitmap)))
            {
                var previewSize = CalculateImageSize(new Size(bmp.Width, bmp.Height), size);

                var resizedBmp = new Bitmap(previewSize.Width, previewSize.Height);
                using (var g = System.Drawing.Graphics.FromImage(resizedBmp))
                {
                    g.InterpolationMode = InterpolationMode.Bilinear;
                    g.DrawImage(bmp, new Rectangle(Point.Empty, resizedBmp.Size));

                    resizedBmp.MakeTransparent();
                    resizedBmp.Save(destinationFilePath, ImageFormat.Png);
                }
            }
        }

        /// <summary>
        /// Fits the aspect ratio of sourceSize inside newSize by shrinking one side. Source 400x200
        /// (ratio 2.0) into 100x100 gives a width surplus of 100 - 200 = -100, so height becomes
        /// 100 + round(-100 / 2.0) = 50, giving 100x50. Source 100x200 (ratio 0.5) gives 100 - 50 =
        /// 50, so width drops to 50, giving 50x100.
        /// </summary>
        private static Size CalculateImageSize(Size sourceSize, Size newSize)
        {
            var pictureSize = new Size(newSize.Width, newSize.Height);
            var pictureAspectRatio = sourceSize.Width / (double)sourceSize.Height;
            var newPictureWidth = pictureSize.Width - (int)Math.Round(pictureAspectRatio * pictureSize.Height);
            if (newPictureWidth < 0)
                pictureSize.Height += (int)Math.Round(newPictureWidth / pictureAspectRatio);
            else if (newPictureWidth > 0)
                pictureSize.Width -= newPictureWidth;

            return pictureSize;
        }
        
        /// <summary>
        /// Packs the bytes with red lowest and blue highest, the layout Windows color values use.
        /// For example, RGBtoInt(255, 255, 255) is 0xFFFFFF and RGBtoInt(255, 0, 0) is 255.
        /// </summary>
        public static uint RGBtoInt(byte r, byte g, byte b)
        {
            return ((uint)b & 0xFF) << 16 | ((uint)g & 0xFF) << 8 | (uint)r & 0xFF;
        }

        private delegate bool GeneratePreviewFunc(IServerDocument document, string destinationFilePath, Size size);
    }
}
