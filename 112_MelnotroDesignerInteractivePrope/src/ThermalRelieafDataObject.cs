/*
 * Gives access to the per-layer thermal relief settings of a primitive that supports them. The
 * constructor casts the parent primitive to the thermal-relief interface. If the primitive does
 * not implement that interface, every method does nothing and returns false or a default value.
 * EditThremalReliefData runs the interface's edit call with the primitive temporarily attached to
 * the stored board, and it raises IsEditingThremalReliefData while the edit runs.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using RT_PCB;

    using Basic;

    public class ThermalRelieafDataObject
    {
        private readonly IPCB_PolygonThermalRelief thermalReliefIntf;
        private readonly IPCB_Board board;

        public ThermalRelieafDataObject(IPCB_Board board, IPCB_Primitive parentObject)
        {
            thermalReliefIntf = parentObject as IPCB_PolygonThermalRelief;
            this.board = board;
        }

        /// <summary>
        /// True only during an EditThremalReliefData call; the finally block resets it even when
        /// the edit throws.
        /// </summary>
        public bool IsEditingThremalReliefData { get; private set; }

        public void SetThermalReliefData(TV7_Layer layer, TPadViaThermalReliefData data)
        {
            if (thermalReliefIntf is null)
            {
                return;
            }

            thermalReliefIntf.SetProperty_ThermalReliefData(layer, data);
        }

        public TPadViaThermalReliefData GetThermalReliefData(TV7_Layer layer)
        {
            if (thermalReliefIntf is null)
            {
                return default;
            }

            return thermalReliefIntf.GetProperty_ThermalReliefData(layer);
        }

        public bool GetIsCustomThermalRelief(TV7_Layer layer)
        {
            if (thermalReliefIntf is null)
            {
                return false;
            }

            // Only eCustom counts as custom; any other data type gives false.
            var thermalReliefDataType = thermalReliefIntf.GetProperty_ThermalReliefDataType(layer);
            return thermalReliefDataType is TPadViaThermalReliefDataType.eCustom;
        }

        public void SetIsCustomThermalRelief(TV7_Layer layer, bool value)
        {
            if (thermalReliefIntf is null)
            {
                return;
            }

            // Turning custom on rewrites the current data with a manual defined type. Turning it
            // off resets the data type to the pad/via default instead of changing the data.
            if (value)
            {
                var thermalReliefData = thermalReliefIntf.GetProperty_ThermalReliefData(layer);
                thermalReliefData.DefinedType = TThermalReliefDefinedType.eSpecifyManual;
                thermalReliefIntf.SetProperty_ThermalReliefData(layer, thermalReliefData);
            }
            else
            {
                thermalReliefIntf.SetProperty_ThermalReliefDataType(layer, TPadViaThermalReliefDataType.ePadViaDefault);
            }
        }

        public bool EditThremalReliefData(TV7_Layer layer, ref TPadViaThermalReliefData thermalReliefData)
        {
            if (thermalReliefIntf is null)
            {
                return false;
            }

            this.IsEditingThremalReliefData = true;

            try
            {
                var parentObject = thermalReliefIntf as IPCB_Primitive;
                var currentBoard = parentObject.GetState_Board();
                // A primitive without a board gets the stored board for the edit, and afterwards
                // its null board is restored; a primitive that already has a board keeps it.
                var shouldSetBoard = currentBoard is null;
                if (shouldSetBoard)
                {
                    parentObject.SetState_Board(this.board);
                }

                bool result = thermalReliefIntf.EditThermalReliefData(layer, ref thermalReliefData);
                
                if (shouldSetBoard)
                {
                    parentObject.SetState_Board(currentBoard);
                }

                return result;
            }
            finally
            {
                this.IsEditingThremalReliefData = false;
            }
        }
    }
}
