/*
 * Produces a component image from one of two sources. When the component's source library is a
 * .SchLib file and any .SchLib exists under the schematic's folder, the library metafile painter
 * draws the component into the target path. Otherwise, when a schematic symbol was supplied, its
 * thumbnail bitmap is painted and saved as in MelnotroSchDocThumbnailAdapter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using EDP;
using SelsaRix.Serializer.Model;
using SCH;

namespace GalroZo.Source_Code.Models
{
    internal class MelnotroSchThumbnailAdapter : CADFileReference
    {
        private readonly ISch_Component schComponent;
        private string _compName;
        private string _schPath;
        private string _libName;

        public MelnotroSchThumbnailAdapter(IComponent component, ISch_Component schComponent = null) :
            base(null, CADReferenceDataType.NotSpecified, true)
        {
            // Values are copied from the component at construction, so drawing does not need the
            // component later.
            _compName = component.DM_LibraryReference();
            _schPath = component.DM_OwnerDocumentFullPath();
            _libName = component.DM_SourceLibraryName();
            this.schComponent = schComponent;
            Name = _compName + ".png";
        }

        protected override string CreateFileInternaly(string filePath)
        {
            IComponentMetafilePainter painter = GlobalVars.SchServer.CreateComponentMetafilePainter();

            string elib = null;
            if (!string.IsNullOrEmpty(_libName) && Path.GetExtension(_libName).Equals(".SchLib", StringComparison.InvariantCultureIgnoreCase))
            {
                // Searches the schematic's folder and all its subfolders and takes the first
                // .SchLib found. That file is only tested for existence; the painter below is
                // given the component name and the schematic path.
                elib = Directory.GetFiles(Path.GetDirectoryName(_schPath), "*.SchLib", SearchOption.AllDirectories).FirstOrDefault();
            }
            // File.Exists returns false for null, so a library that is not a .SchLib, or one that
            // cannot be found, falls through to the bitmap route.
            if (File.Exists(elib))
            {
                painter.SetComponent(_compName, _schPath);
                painter.DrawToMetafile(1, 
                    TPaintColorMode.ePaintColorMode_Color, TPaintScaleMode.ePaintScaleMode_UseFixedScale, filePath);
                return filePath;
            }
            // With no symbol supplied, as from MelnotroComponentEntity, the path is returned
            // although nothing was written to it.
            if (schComponent == null) return filePath;
            // Six attempts here against five in MelnotroSchDocThumbnailAdapter; a retry happens
            // only when the paint call throws.
            var thumbnail = TryToGenerateThumbnail(6);
            if (thumbnail == 0u) return null;

            using (var bitmap = Image.FromHbitmap(new IntPtr(thumbnail)))
            {
                bitmap.Save(filePath);
            }

            return filePath;
        }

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
                catch (Exception e)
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
