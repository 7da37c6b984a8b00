/*
 * Treats a template as a group whose object variants are drawn only when the painter settings ask
 * for multi-variant export.
 */
using Melnotro.GeometryMaker;
using SCHInterfaces;

namespace Melnotro.Sch.Painter.DrawGraphObject
{
    internal class TemplateDrawGraphObject : GroupDrawGraphObject
    {
        protected override bool NeedDrawObjectVariants(
            DrawObjectInfo grafObject,
            Melnotro.Sch.Painter.ISchPainterContext context)
        {
            return context.Settings.IsMultiVariantExport;
        }
    }
}
