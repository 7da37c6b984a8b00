/*
 * Wraps a PCB drill layer pair, or a pair of layer numbers, and builds its display name, which is
 * computed on the first ToString or Name call and then cached.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbDrillPairInterfaceWrapper : BaseExtrernalInterfaceWrapper
    {
        private string displayString;

        private int lowNumber;

        private int highNumber;

        public PcbDrillPairInterfaceWrapper(object wrappedObject)
            : base(wrappedObject)
        {
        }

        public PcbDrillPairInterfaceWrapper()
            : base("[Not set]")
        {
        }

        /// <summary>
        /// Shared instance from the parameterless constructor; both layer numbers stay 0.
        /// </summary>
        public static readonly PcbDrillPairInterfaceWrapper Empty = new PcbDrillPairInterfaceWrapper();

        public PcbDrillPairInterfaceWrapper(int lowLayerNumber, int highLayerNumber)
            : base("[Not set]")
        {
            lowNumber = lowLayerNumber;
            highNumber = highLayerNumber;
        }

        /// <summary>
        /// With no wrapped object, the two layer numbers are joined by a colon (1 and 4 give
        /// "1:4"); otherwise the text is the wrapped drill layer pair's name.
        /// </summary>
        private string ToDisplayString()
        {
            return WrappedObject == null
                ? $"{lowNumber}:{highNumber}"
                : (WrappedObject as RT_PCB.IPCB_DrillLayerPair).GetState_Name();
        }

        public string Name => ToString();

        public override string ToString()
        {
            // Once cached, the text does not follow later changes to the wrapped object.
            if (displayString != null)
            {
                return displayString;
            }
            return displayString = ToDisplayString();
        }
    }
}
