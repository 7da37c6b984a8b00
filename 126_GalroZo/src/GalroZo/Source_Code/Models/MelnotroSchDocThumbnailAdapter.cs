/*
 * Renders one schematic symbol into an image file named after its library reference. It uses the
 * schematic server's thumbnail painter, which returns a bitmap handle.
 */
using System;
using System.Drawing;
using SelsaRix.Serializer.Model;
using SCH;

namespace GalroZo.Source_Code.Models
{
    internal class MelnotroSchDocThumbnailAdapter : CADFileReference
    {

        private readonly ISch_Component schComponent;

        public MelnotroSchDocThumbnailAdapter(ISch_Component schComponent) :
            base(null, CADReferenceDataType.NotSpecified, true)
        {
            this.schComponent = schComponent;
            Name = schComponent.GetState_LibReference() + ".png";
        }

        protected override string CreateFileInternaly(string filePath)
        {
            var thumbnail = TryToGenerateThumbnail(5);
            // A zero handle means no image was produced, so no file is written and null is
            // returned.
            if (thumbnail == 0u) return null;

            using (var bitmap = Image.FromHbitmap(new IntPtr(thumbnail)))
            {
                bitmap.Save(filePath);
            }

            return filePath;
        }

        /// <summary>
        /// Retries only when the paint call throws, logging each failure with its zero-based
        /// attempt number. The first call that returns ends the loop, even if it returned zero. The
        /// image size is 500 by 500, and zero comes back when every attempt throws.
        /// </summary>
        private UInt32 TryToGenerateThumbnail(int attempts)
        {
            ISch_ServerInterface server = GlobalVars.SchServer;
            uint result = 0u;
            for (var i = 0; i < attempts; i++)
            {
                try
                {
                    result = server.PaintLoadedComponentThumbnail(schComponent, 0, 500, 500);
                }
                catch(Exception e)
                {
                    SelsaRix.InternalLogger.Log.Error($"MelnotroSchDocThumbnailAdapter.TryToExecute(). " +
                                                     $"Failed to generate thumbnail with message {e.Message}, attempt {i} out of {attempts}");
                    continue;
                }
                break;
            }
            return result;
        }
    }
}
