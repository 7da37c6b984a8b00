/*
 * Compares cross-sheet connectors by reusing the power-object comparison and adding one property,
 * the connector style, after the base registrations.
 */
using Rt_Schematic;


namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchCrossSheetConnectorComparer : SchPowerObjectComparer<ISch_CrossSheetConnector>
    {
        #region Constructor

        public SchCrossSheetConnectorComparer(SchComparer schComparer)
            : base(schComparer)
        {
        }

        #endregion

        #region Register properties

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            // Unlike the usual GetState_ getters, the style is read through
            // GetCrossSheetConnectorStyle.
            RegisterProperty("CrossSheetStyle", obj => obj.GetCrossSheetConnectorStyle());
        }

        #endregion
    }
}
