/*
 * Declares per-layer custom relief operations: one to edit, and two queries for whether editing is
 * allowed or shown.
 */
using Basic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public interface IPcbCustomReliefDataObject
    {
        #region Methods

        void EditCustomRelief(TV7_Layer layer);

        bool CanEditCustomReliefInfo(TV7_Layer layer);

        bool ShowEditCustomReliefInfo(TV7_Layer layer);

        #endregion
    }
}
