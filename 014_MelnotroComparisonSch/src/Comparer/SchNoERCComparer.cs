/*
 * Compares no-ERC markers. Beyond the graphical-object properties, it registers orientation,
 * symbol and active state, plus three suppression settings read in string form.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchNoERCComparer : SchGraphicalObjectComparer<ISch_NoERC>
    {
        public SchNoERCComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            // These getters lack the GetState_ prefix used elsewhere. The key Rotation matches the
            // name the label and parameter-set comparers use for orientation.
            RegisterProperty("Rotation", obj => obj.GetOrientation());
            RegisterProperty("Symbol", obj => obj.GetSymbol());
            RegisterProperty("IsActive", obj => obj.GetIsActive());
            // The suppression settings are compared through their string forms, so any difference
            // shows up as text.
            RegisterProperty("ConnectionPairsToSuppress", obj => obj.GetStrConnectionPairsToSuppress());
            RegisterProperty("ErrorKindSetToSuppress", obj => obj.GetStrErrorKindSetToSuppress());
            RegisterProperty("SuppressableErrors", obj => obj.GetStrSuppressableErrors());
        }
    }
}
