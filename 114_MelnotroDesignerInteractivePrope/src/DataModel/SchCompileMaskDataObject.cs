using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Properties-panel model for a compile mask, a rectangle that adds a collapsed state.
    /// </summary>
    public class SchCompileMaskDataObject : SchRectangleDataObject
    {
        /// <summary>
        /// The solid-fill option of the rectangle is hidden for compile masks.
        /// </summary>
        public override bool ShowIsSolid => false;

        #region Properties
        public SchCompileMaskDataObject() { }

        public SchCompileMaskDataObject(ISch_CompileMask parentObject, Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }
        #endregion

        #region Interface Properties

        /// <summary>
        /// Compile-mask view of the parent; null when the parent is not an ISch_CompileMask, so
        /// Collapsed then throws.
        /// </summary>
        protected ISch_CompileMask ParentObject { get { return base.ParentObject as ISch_CompileMask; } }

        /// <summary>
        /// Gets the object identifier of the schematic par object that this data model represents. This value
        /// is used during mate data model query. SCH_ObjectId enums are used to specify the value.
        /// </summary>
        public override int ObjectId
        {
            get
            {
                return (int)TSCH_ObjectId.eSch_CompileMask;
            }
        }

        public bool Collapsed
        {
            get
            {
                return GetCollapsed();
            }
            set
            {
                SetCollapsed(value);
            }
        }
        #endregion

        #region Helper Methods
        private bool GetCollapsed()
        {
            return ParentObject.GetState_Collapsed();
        }

        private void SetCollapsed(bool newValue)
        {
            // The state is written before the panel is told that Collapsed changed, so a refresh
            // reads the new value.
            CallDomainSetter(val => { ParentObject.SetState_Collapsed(val); }, newValue);
            OnPropertyChanged(nameof(Collapsed));
        }
        #endregion

        #region Command Methods

        #endregion
    }
}
