/*
 * Declares the embedded board array's constructors, its typed view of the wrapped board, and the
 * plain board properties: row and column counts, spacing and margins, rotation, mirroring,
 * document path and the transmit flags. Each getter reads the matching board state on every
 * access, and nothing is cached here. Each setter hands the new value to CallDomainSetter and then
 * raises a change notification under its own property name. LayerStacksCompatible is read-only and
 * has no setter.
 */
using System.Xml.Serialization;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public partial class PcbEmbeddedBoardArrayDataObject
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the type when
        /// deserializing.
        /// </summary>
        public PcbEmbeddedBoardArrayDataObject()
        {
        }

        /// <summary>
        /// Binds this object to an existing embedded board and its helper through the base
        /// constructor.
        /// </summary>
        public PcbEmbeddedBoardArrayDataObject(IPCB_EmbeddedBoard /*t:ParentObject*/ parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Hides the base ParentObject with a typed view. The as-cast gives null if the base holds
        /// something other than an IPCB_EmbeddedBoard, and the members below would then throw on
        /// access.
        /// </summary>
        protected new IPCB_EmbeddedBoard /*t:ParentObject*/ ParentObject { get => base.ParentObject as IPCB_EmbeddedBoard /*t:ParentObject*/; }

        /// <summary>
        /// Fixed per-type identifier, excluded from XML so it is never read back from serialized
        /// data.
        /// </summary>
        [XmlIgnore]
        public override int ObjectId => 4088; // 0xFF8

        #region Properties

        /// <summary>
        /// Shares the board rotation state with Rotation in the other part of this class; setting
        /// it notifies RotationAngle.
        /// </summary>
        public double RotationAngle
        {
            get => GetRotationAngle();
            set => SetRotationAngle(value);
        }

        public string DocumentPath
        {
            get => GetDocumentPath();
            set => SetDocumentPath(value);
        }

        /// <summary>
        /// Row and column counts, spacing and margins are integers passed to and from the board
        /// unchanged, with no range check in this class.
        /// </summary>
        public int RowCount
        {
            get => GetRowCount();
            set => SetRowCount(value);
        }

        public int ColCount
        {
            get => GetColCount();
            set => SetColCount(value);
        }

        public int RowSpacing
        {
            get => GetRowSpacing();
            set => SetRowSpacing(value);
        }

        public int ColSpacing
        {
            get => GetColSpacing();
            set => SetColSpacing(value);
        }

        /// <summary>
        /// Maps to the board's Mirror state.
        /// </summary>
        public bool Mirrored
        {
            get => GetMirrored();
            set => SetMirrored(value);
        }

        public int RowMargin
        {
            get => GetRowMargin();
            set => SetRowMargin(value);
        }

        public int ColMargin
        {
            get => GetColMargin();
            set => SetColMargin(value);
        }

        /// <summary>
        /// Recomputed by the board on each read; it has no setter and raises no change notification
        /// of its own.
        /// </summary>
        public bool LayerStacksCompatible
        {
            get => GetLayerStacksCompatible();
        }

        /// <summary>
        /// Each transmit flag passes straight through to the matching board flag for the drill
        /// table, layer stack table, dimensions or board shape.
        /// </summary>
        public bool TransmitDrillTable
        {
            get => GetTransmitDrillTable();
            set => SetTransmitDrillTable(value);
        }

        public bool TransmitLayerStackTable
        {
            get => GetTransmitLayerStackTable();
            set => SetTransmitLayerStackTable(value);
        }

        public bool TransmitDimensions
        {
            get => GetTransmitDimensions();
            set => SetTransmitDimensions(value);
        }

        public bool TransmitBoardShape
        {
            get => GetTransmitBoardShape();
            set => SetTransmitBoardShape(value);
        }

        #endregion

        #region Parent overrides

        /// <summary>
        /// Each getter calls the board directly and needs ParentObject to be non-null. Each setter
        /// runs the write through CallDomainSetter before raising the change.
        /// </summary>
        private double GetRotationAngle() => ParentObject.GetState_Rotation()/*tx:Rotation*/;

        private void SetRotationAngle(/*t:DXP.Kernel.Fundamentals.Double*/ double newValue)
        {
            CallDomainSetter<double>(val => ParentObject.SetState_Rotation(val), newValue);
            OnPropertyChanged(nameof(RotationAngle));
        }

        private string GetDocumentPath() => ParentObject.GetState_DocumentPath()/*tx:DocumentPath*/;

        private void SetDocumentPath(/*t:DXP.Kernel.Fundamentals.String*/ string newValue)
        {
            CallDomainSetter<string>(val => ParentObject.SetState_DocumentPath(val), newValue);
            OnPropertyChanged(nameof(DocumentPath));
        }

        private int GetRowCount() => ParentObject.GetState_RowCount()/*tx:RowCount*/;

        private void SetRowCount(/*t:Integer*/ int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_RowCount(val), newValue);
            OnPropertyChanged(nameof(RowCount));
        }

        private int GetColCount() => ParentObject.GetState_ColCount()/*tx:ColCount*/;

        private void SetColCount(/*t:Integer*/ int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_ColCount(val), newValue);
            OnPropertyChanged(nameof(ColCount));
        }

        private int GetRowSpacing() => ParentObject.GetState_RowSpacing()/*tx:RowSpacing*/;

        private void SetRowSpacing(/*t:Integer*/ int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_RowSpacing(val), newValue);
            OnPropertyChanged(nameof(RowSpacing));
        }

        private int GetColSpacing() => ParentObject.GetState_ColSpacing()/*tx:ColSpacing*/;

        private void SetColSpacing(/*t:Integer*/ int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_ColSpacing(val), newValue);
            OnPropertyChanged(nameof(ColSpacing));
        }

        private bool GetMirrored() => ParentObject.GetState_Mirror()/*tx:Mirrored*/;

        private void SetMirrored(/*t:DXP.Kernel.Fundamentals.Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => ParentObject.SetState_Mirror(val), newValue);
            OnPropertyChanged(nameof(Mirrored));
        }

        private int GetRowMargin() => ParentObject.GetState_RowMargin()/*tx:RowMargin*/;

        private void SetRowMargin(/*t:Integer*/ int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_RowMargin(val), newValue);
            OnPropertyChanged(nameof(RowMargin));
        }

        private int GetColMargin() => ParentObject.GetState_ColMargin()/*tx:ColMargin*/;

        private void SetColMargin(/*t:Integer*/ int newValue)
        {
            CallDomainSetter<int>(val => ParentObject.SetState_ColMargin(val), newValue);
            OnPropertyChanged(nameof(ColMargin));
        }

        private bool GetLayerStacksCompatible() => ParentObject.AreLayerStacksCompatible()/*tx:LayerStacksCompatible*/;

        private bool GetTransmitDrillTable() => ParentObject.GetState_TransmitDrillTable()/*tx:TransmitDrillTable*/;

        private void SetTransmitDrillTable(/*t:DXP.Kernel.Fundamentals.Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => ParentObject.SetState_TransmitDrillTable(val), newValue);
            OnPropertyChanged(nameof(TransmitDrillTable));
        }

        private bool GetTransmitLayerStackTable() => ParentObject.GetState_TransmitLayerStackTable()/*tx:TransmitLayerStackTable*/;

        private void SetTransmitLayerStackTable(/*t:DXP.Kernel.Fundamentals.Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => ParentObject.SetState_TransmitLayerStackTable(val), newValue);
            OnPropertyChanged(nameof(TransmitLayerStackTable));
        }

        private bool GetTransmitDimensions() => ParentObject.GetState_TransmitDimensions()/*tx:TransmitDimensions*/;

        private void SetTransmitDimensions(/*t:DXP.Kernel.Fundamentals.Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => ParentObject.SetState_TransmitDimensions(val), newValue);
            OnPropertyChanged(nameof(TransmitDimensions));
        }

        private bool GetTransmitBoardShape() => ParentObject.GetState_TransmitBoardShape()/*tx:TransmitBoardShape*/;

        private void SetTransmitBoardShape(/*t:DXP.Kernel.Fundamentals.Boolean*/ bool newValue)
        {
            CallDomainSetter<bool>(val => ParentObject.SetState_TransmitBoardShape(val), newValue);
            OnPropertyChanged(nameof(TransmitBoardShape));
        }

        #endregion
    }
}
