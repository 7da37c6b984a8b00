namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using System;
    using Melnotro.Designer.InteractiveProperties.Common;
    using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
    using Melnotro.Edp.Classes.Utils;

    /// <summary>
    /// A data object for a compatibility wrapper data object around the underlying net.
    /// </summary>
    public class PcbNetDataObject : BasePcbDataObject, Contracts.INamedObject
    {
        #region Overrides
        /// <summary>
        /// Gets the board.
        /// </summary>
        /// <returns></returns>
        public override RT_PCB.IPCB_Board GetBoard()
        {
            // The board comes from the net itself rather than from the data object helper.
            return ParentObject.GetState_Board();
        }
        #endregion

        /// <summary>
        /// Gets the net's class name.
        /// </summary>
        public string NetClassName => GetNetClassName();

        /// <summary>
        /// Gets the net's length.
        /// </summary>
        public long NetLength => (ParentObject as RT_PCB.IPCB_Net2)?.GetState_SignalLength() ?? long.MaxValue;

        /// <summary>
        /// Gets the net's actual length (calculated taking into account whether net length is explicitly specified or is routed)
        /// </summary>
        public long ActualNetLength => NetLength > 0 ? NetLength : (((ParentObject as RT_PCB.IPCB_Net2)?.GetState_RoutedLength()) ?? long.MaxValue);

        /// <summary>
        /// Calculates the net's class name depending on the current design or standalone document mode.
        /// </summary>
        /// <returns>Name of the class.</returns>
        protected virtual string GetNetClassName()
        {
            // DataObjectHelper must implement IEdpDataObjectHelper; a direct cast throws
            // InvalidCastException otherwise. The class name depends on both the net and the
            // board.
            return ((IEdpDataObjectHelper)this.DataObjectHelper).PcbHelperService.GetClassNameForNet(this.ParentObject, this.Board);
        }

        /// <summary>
        /// Runs the Single Net Editor dialog.
        /// </summary>
        /// <returns>true if the dialog is run, false otherwise.</returns>
        public bool EditSingleNet()
        {
            // Only an IPCB_Board2 exposes the UI manager. For any other board, or no board, the
            // method returns false without showing a dialog.
            if (this.GetBoard() is PCBInterfaces.IPCB_Board2 board)
            {
                return board.GetState_UIManager().EditSingleNet(IntPtr.Zero, this.ParentObject, board);
            }

            return false;
        }

        /// <inheritdoc />
        public override void InvokeDomainMethod(Action method)
        {
            void InnerExec()
            {
                method();
            }

            // With no net underneath, the action is dropped silently and nothing runs.
            if (this.ParentObject == null)
            {
                return;
            }

            // In this display mode the action runs bare, with no BeginModify/EndModify, no import
            // pre- or post-processing and no graphical invalidation.
            if (DisplayMode == PropertiesPanelDisplayMode.EditingDocumentNormalizedPreviouslyModified)
            {
                InnerExec();

                return;
            }

            // The reference taken by AddRcwRef is handed to the ComObjectReleaser that the using
            // block disposes, which happens after EndModify has run.
            var parentObject = ComObjectReleaser.AddRcwRef(this.ParentObject);

            using (new ComObjectReleaser(parentObject))
            {
                // The order is BeginModify, import preprocessing, the action, invalidation,
                // postprocessing, then EndModify. The finally blocks keep postprocessing and
                // EndModify running when the action throws, and the exception still propagates.
                parentObject.BeginModify();
                try
                {
                    // The net must also implement IPCB_Primitive2. Otherwise the as-cast gives
                    // null and the next line throws, though EndModify still runs in the outer
                    // finally.
                    var primitiveInternalAccess = parentObject as RT_PCB.IPCB_Primitive2;
                    primitiveInternalAccess.Import_FromUser_PreProcess();
                    try
                    {
                        InnerExec();
                    }
                    finally
                    {
                        // Primitive defaults are not redrawn. Board may be null, in which case the
                        // redraw is skipped.
                        if (!IsPrimitiveDefaults)
                        {
                            this.Board?.ViewManager_GraphicallyInvalidatePrimitive(parentObject);
                        }

                        // Postprocessing runs after the redraw request, even when the action
                        // failed.
                        primitiveInternalAccess.Import_FromUser_PostProcess();
                    }
                }
                finally
                {
                    parentObject.EndModify();
                }
            }
        }

        /// <inheritdoc />
        public override void BeginModify()
        {
            this.ParentObject?.BeginModify();
        }

        /// <inheritdoc />
        public override void EndModify()
        {
            this.ParentObject?.EndModify();
        }

        /// <inheritdoc />
        public override void CancelModify()
        {
            // Unlike BeginModify and EndModify, this requires a non-null ParentObject.
            this.ParentObject.CancelModify();
        }


        /// <summary>
        /// Gets an indication that multiselect feature is not supported.
        /// </summary>
        /// <returns></returns>
        public override bool IsMultiSelectAvailable => false;

        #region PcbNetDataObject Wrappers
        /// <summary>
        /// Gets the nets propagation delay.
        /// </summary>
        public double NetDelay
        {
            // NetDelay is read-only, and there is no setter for it in this class.
            get => GetNetDelay();
        }
        #endregion

        /// <summary>
        /// Initializes itself.
        /// </summary>
        public PcbNetDataObject()
        {
        }

        /// <summary>
        /// Initializes itself.
        /// </summary>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="DataObjectHelper">The data object helper.</param>
        public PcbNetDataObject(RT_PCB.IPCB_Net parentObject, Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        protected new virtual RT_PCB.IPCB_Net ParentObject => base.ParentObject as RT_PCB.IPCB_Net;

        /// <summary>
        /// Identifier of the object data type.
        /// </summary>
        public override int ObjectId => 8;

        #region BasePcbDataObject Wrappers
        /// <summary>
        /// Gets or sets the net's name.
        /// </summary>
        public string Name { get => GetName(); set => SetName(value); }
        #endregion

        #region IPcbNetDataObject Members
        /// <summary>
        /// Gets the amount of pads connected to the net.
        /// </summary>
        public int PinCount => GetPinCount();

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the nets color.
        /// </summary>
        public uint Color { get => GetColor(); set => SetColor(value); }

        /// <summary>
        /// Gets or sets the jumpers visibility flag.
        /// </summary>
        public bool JumpersVisible { get => GetJumpersVisible(); set => SetJumpersVisible(value); }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the automatic loop removal flag.
        /// </summary>
        public bool LoopRemoval { get => GetLoopRemoval(); set => SetLoopRemoval(value); }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the show net lines (guide) flag.
        /// </summary>
        public bool ConnectsVisible { get => GetConnectsVisible(); set => SetConnectsVisible(value); }
        #endregion IPcbNetDataObject Members

        #region Helpers
        /// <summary>
        /// Gets the nets name.
        /// </summary>
        /// <returns>The name.</returns>
        private string GetName()
        {
            return this.ParentObject.GetState_Name();
        }

        /// <summary>
        /// Sets the nets name.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetName(string newValue)
        {
            void Setter(string val) => this.ParentObject.SetState_Name(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(Name));
        }

        /// <summary>
        /// Gets the amount of pads connected to the net.
        /// </summary>
        /// <returns>The pads amount.</returns>
        private int GetPinCount()
        {
            return ParentObject.GetState_PinCount();
        }

        /// <summary>
        /// Gets the nets color.
        /// </summary>
        /// <returns>The color.</returns>
        private uint GetColor()
        {
            return ParentObject.GetState_Color();
        }

        /// <summary>
        /// Sets the nets color.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetColor(uint newValue)
        {
            void Setter(uint val) => ParentObject.SetState_Color(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(Color));
        }

        /// <summary>
        /// Gets the jumpers visibility flag.
        /// </summary>
        /// <returns>The visibility flag.</returns>
        private bool GetJumpersVisible()
        {
            return ParentObject.GetState_JumpersVisible();
        }

        /// <summary>
        /// Sets the jumpers visibility flag.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetJumpersVisible(bool newValue)
        {
            void Setter(bool val) => ParentObject.SetState_JumpersVisible(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(JumpersVisible));
        }

        /// <summary>
        /// Gets the automatic loop removal flag.
        /// </summary>
        /// <returns>The loop removal flag.</returns>
        private bool GetLoopRemoval()
        {
            return ParentObject.GetState_LoopRemoval();
        }

        /// <summary>
        /// Sets the automatic loop removal flag.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetLoopRemoval(bool newValue)
        {
            void Setter(bool val) => ParentObject.SetState_LoopRemoval(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(LoopRemoval));
        }

        /// <summary>
        /// Gets the show net lines (guide) flag.
        /// </summary>
        /// <returns>The show net lines flag.</returns>
        private bool GetConnectsVisible()
        {
            return ParentObject.GetState_ConnectsVisible();
        }

        /// <summary>
        /// Sets the show net lines (guide) flag.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetConnectsVisible(bool newValue)
        {
            void Setter(bool val) => ParentObject.SetState_ConnectsVisible(val);

            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(ConnectsVisible));
        }

        /// <summary>
        /// Gets the nets propagation delay.
        /// </summary>
        private double GetNetDelay()
        {
            // Nets that do not implement IPCB_PrimDelay report a delay of 0.
            if (ParentObject is RT_PCB.IPCB_PrimDelay primDelay)
            {
                return primDelay.GetState_PropagationDelay();
            }

            return 0D;
        }

        #endregion Helpers
    }
}
