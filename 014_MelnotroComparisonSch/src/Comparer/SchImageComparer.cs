/*
 * Compares schematic images with the rectangle comparer's properties plus two flags: whether the
 * image is embedded and whether its aspect ratio is kept.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchImageComparer : SchRectangleComparer<ISch_Image>
    {
        public SchImageComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty("EmbedImage", obj => obj.GetState_EmbedImage());
            RegisterProperty("KeepAspect", obj => obj.GetState_KeepAspect());
        }
    }
}
