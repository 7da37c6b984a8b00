/*
 * Exposes one named parameter of an embedded board as a toggle. The current state is read straight
 * from the embedded board, while changes go through the embedded board array data object. Only the
 * three-argument constructor sets the board, the name and the data object; the other constructors
 * leave the board null, so IsEnabled reads false and ignores writes.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;




namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    /// <summary>
    /// Wrapper class around an <see cref="IPCB_EmbeddedBoard"/>
    /// parameters of a PCB board.
    /// </summary>
    public class PcbEmbeddedBoardParameterWrapper : BaseWrapper, INotifyObject
    {
        private readonly RT_PCB.IPCB_EmbeddedBoard embeddedBoard;
        private readonly string parameterName;
        private readonly PcbEmbeddedBoardArrayDataObject embeddedBoardDataObject;

        public PcbEmbeddedBoardParameterWrapper(object wrappedObject)
            : base(wrappedObject)
        {
        }

        public PcbEmbeddedBoardParameterWrapper(string emptyValue)
            : base(emptyValue)
        {
        }

        public PcbEmbeddedBoardParameterWrapper(string parameterName, RT_PCB.IPCB_EmbeddedBoard embeddedBoard, PcbEmbeddedBoardArrayDataObject embeddedBoardDataObject)
            : base(parameterName)
        {
            this.embeddedBoard = embeddedBoard;
            this.parameterName = parameterName;
            this.embeddedBoardDataObject = embeddedBoardDataObject;
        }

        public string Name => parameterName;

        public bool IsEnabled
        {
            // Comparing with true turns a missing board into false.
            get => embeddedBoard?.GetState_TransmitParametersEnabled(parameterName) == true;
            set
            {
                // Writes are dropped for a missing board or one whose native object address is
                // zero, before the data object is touched.
                if (embeddedBoard == null || embeddedBoard.I_ObjectAddress() == System.IntPtr.Zero)
                {
                    return;
                }
                embeddedBoardDataObject.SetVisibleParameter(parameterName, value);
            }
        }
        /// <summary>
        /// Raises a change for IsEnabled so the editor rereads it from the board.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(IsEnabled));
        }
    }
}
