/*
 * Resource keys for the DataTemplates that render a single layer property. Every key is scoped to
 * the LayerPropertyGrid type and is told apart by its name string, and
 * LayerPropertyTemplateSelector picks one per property from its metadata.
 */
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Controls
{
    public static class LayerPropertyResourceKeys
    {
        #region Static Fields and Constants

        /// <summary>
        /// Chosen when an item carries no property metadata.
        /// </summary>
        public static readonly ComponentResourceKey EmptyTemplate = new(typeof(LayerPropertyGrid), "EmptyTemplate");

        /// <summary>
        /// Fallback when no type rule in the selector matches.
        /// </summary>
        public static readonly ComponentResourceKey DefaultTemplate = new(typeof(LayerPropertyGrid), "DefaultTemplate");

        public static readonly ComponentResourceKey TextTemplate = new(typeof(LayerPropertyGrid), "TextTemplate");

        public static readonly ComponentResourceKey BoolTemplate = new(typeof(LayerPropertyGrid), "BoolTemplate");

        public static readonly ComponentResourceKey DateTemplate = new(typeof(LayerPropertyGrid), "DateTemplate");

        public static readonly ComponentResourceKey ColorTemplate = new(typeof(LayerPropertyGrid), "ColorTemplate");

        public static readonly ComponentResourceKey DimValueTemplate = new(typeof(LayerPropertyGrid), "DimValueTemplate");

        public static readonly ComponentResourceKey EntityValueTemplate = new(typeof(LayerPropertyGrid), "EntityValueTemplate");

        public static readonly ComponentResourceKey EnumTemplate = new(typeof(LayerPropertyGrid), "EnumTemplate");

        /// <summary>
        /// Used for CLR enum property types, while EnumTemplate is for metadata that only sets
        /// IsEnum.
        /// </summary>
        public static readonly ComponentResourceKey ClrEnumTemplate = new(typeof(LayerPropertyGrid), "ClrEnumTemplate");

        #endregion
    }
}
