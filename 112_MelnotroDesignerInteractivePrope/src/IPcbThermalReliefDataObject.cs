
/*
 * Reads and writes thermal relief data per layer, along with a per-layer flag for custom relief.
 * EditThremalReliefData takes the data by ref, so changes can come back to the caller, and it
 * returns a bool. IsEditingThremalReliefData is a get-only state flag.
 */
using Basic;

using RT_PCB;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public interface IPcbThermalReliefDataObject
    {
        TPadViaThermalReliefData GetThermalReliefData(TV7_Layer layer);

        public void SetThermalReliefData(TV7_Layer layer, TPadViaThermalReliefData thermalReliefData);

        bool GetIsCustomThermalRelief(TV7_Layer layer);

        void SetIsCustomThermalRelief(TV7_Layer layer, bool value);

        bool EditThremalReliefData(TV7_Layer layer, ref TPadViaThermalReliefData thermalReliefData);

        bool IsEditingThremalReliefData { get; }
    }
}
