/*
 * Compares harness entries by name, distance from top, harness type, text style and font, in
 * addition to the graphical-object properties.
 */
using Melnotro.Comparison.Sch.FontManagement;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchHarnessEntryComparer : SchGraphicalObjectComparer<ISch_HarnessEntry>
    {
        public SchHarnessEntryComparer(SchComparer schComparer)
            : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty<string>("Name", obj => obj.GetState_Name());
            RegisterProperty<int>("DistanceFromTop", obj => obj.GetState_DistanceFromTop());
            RegisterProperty<string>("HarnessType", obj => obj.GetState_HarnessType());

            RegisterProperty<TBusTextStyle>("TextStyle", obj => obj.GetState_TextStyle());
            // The stored font ID is resolved into a Font through FontManager, and the second
            // lambda supplies FontComparer to compare it. The registered value is the Font itself,
            // not the raw ID.
            RegisterProperty<Font>("Font", obj => FontManager.GetFont(obj.GetState_TextFontID()),
                obj => FontComparer);
        }
    }
}
