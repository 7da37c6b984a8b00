namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// A data object for a compatibility wrapper data object around the underlying OLE object.
    /// </summary>
    public class PcbOleObjectDataObject : PcbPrimitiveWithLocationDataObject, Contracts.IPcbPrimitiveWithRotation
    {
        /// <inheritdoc />
        protected override int GetLocationX()
        {
            // Location is read and written directly as LocationX and LocationY on the OLE object,
            // with no coordinate translation in this class.
            return ParentObject.GetState_LocationX();
        }

        /// <inheritdoc />
        protected override int GetLocationY()
        {
            return ParentObject.GetState_LocationY();
        }

        /// <inheritdoc />
        protected override void SetLocationX(int newValue)
        {
            ParentObject.SetState_LocationX(newValue);
        }

        /// <inheritdoc />
        protected override void SetLocationY(int newValue)
        {
            ParentObject.SetState_LocationY(newValue);
        }

        /// <summary>
        /// Shows the editor for this OLE object to allow end-users to modify or play the underlying OLE objects.
        /// </summary>
        public void RunEditor()
        {
            // Opening the editor goes through InvokeDomainMethod like any other edit of the
            // object.
            this.InvokeDomainMethod(() => this.ParentObject.ShowOLEEditor());
        }

        /// <summary>
        /// Closes the editor for this OLE object.
        /// </summary>
        /// <param name="apply">Specifies whether or not to apply the changes.</param>
        public void CloseEditor(bool apply)
        {
            this.InvokeDomainMethod(() =>
            {
                this.ParentObject.CloseOLEEditor(apply);
                // Only applied changes trigger a rebuild. Closing with apply false just closes the
                // editor.
                if (apply)
                {
                    this.ParentObject.RebuildAfterUpdate();
                }
            });
        }

        /// <inheritdoc />
        public override void EndUpdate()
        {
            // The object is invalidated before the base update handling finishes.
            OleObjectOnEndUpdate();
            base.EndUpdate();
        }

        /// <summary>
        /// Invalidates changes of a pcb object.
        /// </summary>
        public void OleObjectOnEndUpdate()
        {
            // Primitive defaults are never invalidated. A missing or non-OLE parent is tolerated
            // by the null check.
            if (!IsPrimitiveDefaults)
            {
                this.ParentObject?.Invalidate();
            }
        }

        /// <summary>
        /// Initializes itself.
        /// </summary>
        public PcbOleObjectDataObject()
        {
        }

        /// <summary>
        /// Initializes itself.
        /// </summary>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="DataObjectHelper">The data object helper.</param>
        public PcbOleObjectDataObject(RT_PCB.IPCB_OLEMetadata parentObject, Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        protected new virtual RT_PCB.IPCB_OLEMetadata ParentObject => base.ParentObject as RT_PCB.IPCB_OLEMetadata;

        /// <summary>
        /// Identifier of the object data type.
        /// </summary>
        public override int ObjectId => 1101;


        /// <summary>
        /// Gets or sets the object's rotation.
        /// </summary>
        public double Rotation
        {
            get => GetRotation();
            set => SetRotation(value);
        }

        /// <summary>
        /// Gets the objects rotation.
        /// </summary>
        /// <returns>The rotation.</returns>
        private double GetRotation()
        {
            return ParentObject.GetState_Rotation();
        }

        /// <summary>
        /// Sets the objects rotation.
        /// </summary>
        /// <param name="newValue">The new rotation.</param>
        private void SetRotation(double newValue)
        {
            void Setter(double val) => ParentObject.SetState_Rotation(val);

            // The change notification is raised after the rotation has been written.
            CallDomainSetter(Setter, newValue);

            OnPropertyChanged(nameof(Rotation));
        }
    }
}
