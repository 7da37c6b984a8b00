/*
 * Loads the Bitmap for a picture item from a template image primitive. The file name is read from
 * the primitive through a configurable property path and is resolved against the directory of the
 * sheet template file taken from the mapping context. A missing value, an empty file name, a
 * template path without a directory, or a file that does not exist each produce null instead of an
 * exception.
 */
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Geometry;
using Melnotro.Designer.SystemDesign.Helpers;
using Melnotro.Designer.Templates.Primitives;
using AutoMapper;
using System.Drawing;
using System.IO;

namespace Melnotro.Designer.SystemDesign.Infrastructure.Mapping.Templates.Resolvers
{
    public class BitmapResolver : BaseTemplateResolver<ImageTemplatePrimitive, PictureDocumentItem, Bitmap>
    {
        #region Members

        /// <summary>
        /// This is the property path on the image primitive that holds the image file name, and it
        /// is read through ObjectHelper.GetPropertyValue.
        /// </summary>
        private readonly string propertyPath;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyPath"></param>
        public BitmapResolver(string propertyPath)
        {
            this.propertyPath = propertyPath;
        }

        #region Overrides

        /// <summary>
        /// Resolve Bitmap source destination
        /// </summary>
        /// <param name="primitive"></param>
        /// <param name="destination"></param>
        /// <param name="destMember"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Bitmap Resolve(ImageTemplatePrimitive primitive, PictureDocumentItem destination, Bitmap destMember, ResolutionContext context)
        {
            object value = ObjectHelper.GetPropertyValue(primitive, propertyPath);
            if (value == null)
                return null;

            string filename = (string) value;
            // A template file name without a directory part gives an empty base path, so relative
            // image names cannot be resolved and nothing is loaded.
            string basePath = Path.GetDirectoryName(GetSheetTemplate(context).Properties.TemplateFileName ?? string.Empty);
            if (string.IsNullOrEmpty(basePath) || string.IsNullOrEmpty(filename))
                return null;

            // For example, a template at "templates/a.tpl" with the file name "logo.png" resolves
            // to "templates/logo.png".
            var fname = Path.Combine(basePath, filename);
            if (File.Exists(fname))
            {
                // Each call creates a new Bitmap, which is IDisposable, and hands it to the mapped
                // picture item.
                return new Bitmap(fname);
            }
            return null;
        }

        #endregion
    }
}
