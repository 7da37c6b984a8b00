using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    /// <summary>
    /// Data object for the symbol. This class represents a Schematic symbol with its properties and provides methods for inspecting and manipulating the symbol data.
    /// </summary>
    public class SchSymbolDataObject : SchGraphicalObjectDataObject, INavigableDataObject
    {
        #region Reference Properties

        /// <summary>
        /// Gets a reference to the DXP 'CurrentSch' session object, for use in the schematic only applicable to SCH objects.
        /// </summary>
        /// <returns>The current schematic document.</returns>
        public ISchDocument CurrentDocument => Document as ISchDocument;

        /// <summary>
        /// Gets the graphical object that directly wraps the schematic symbol.
        /// </summary>
        public IGraphicalObject WrappedGraphicalObject => this.ParentObject as IGraphicalObject;

        /// <summary>
        /// Gets the graphical parent that contains the component.
        /// </summary>
        public IGraphicalObject WrappedContainerGraphicalObject => ParentObject?.GetState_SchBasicContainer() as IGraphicalObject;
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Parameterless constructor is required to binding. Ultimately this constructor shouldn't be called.
        /// </summary>
        public SchSymbolDataObject()
        {
        }

        /// <summary>Ctor</summary>
        /// <param name="parentObject">The SCH object with which this DataObject is being constructed.</param>
        /// <param name="DataObjectHelper">Declarations Handler.</param>
        public SchSymbolDataObject(ISch_Symbol parentObject, IDataObjectHelper DataObjectHelper)
               : base(parentObject, DataObjectHelper)
        {
        }

       

        #endregion

        #region Properties

        /// <summary>
        /// In schematic symbol object, we follow the object heirarchy - so overriding the accessor here.
        /// </summary>
        protected new ISch_Symbol ParentObject => base.ParentObject as ISch_Symbol;

        /// <summary>
        /// Returns the object identifier for schematic symbol data objects.
        /// </summary>
        public override int ObjectId => 34;
        #endregion

        #region Rotation property
        /// <summary>
        /// Gets or sets the Rotation property.
        /// </summary>
        public TRotationBy90 Rotation
        {
            // The value is read live from the symbol on each get; nothing is cached in this
            // object.
            get { return GetRotation(); }
            set { SetRotation(value); }
        }
        #endregion

        #region Symbol property
        /// <summary>
        /// Gets or sets the Symbol property.
        /// </summary>
        public TIeeeSymbol Symbol
        {
            get { return GetSymbol(); }
            set { SetSymbol(value); }
        }
        #endregion

        #region ScaleFactor property
        /// <summary>
        /// Gets or sets the ScaleFactor property.
        /// </summary>
        public int ScaleFactor
        {
            get { return GetScaleFactor(); }
            set { SetScaleFactor(value); }
        }
        #endregion

        #region LineWidth property
        /// <summary>
        /// Gets or sets the LineWidth property.
        /// </summary>
        public TSize LineWidth
        {
            get { return GetLineWidth(); }
            set { SetLineWidth(value); }
        }
        #endregion

        #region Getters and setters
        private TRotationBy90 GetRotation()
        {
            // ParentObject here is the ISch_Symbol cast from the base object; it is null if this
            // data object was built with the parameterless constructor or wraps some other type,
            // and every getter and setter here then fails.
            return ParentObject.GetState_Orientation();
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            CallDomainSetter(val =>
            {
                // The lambda gets the value passed to CallDomainSetter rather than capturing
                // newValue, so the write happens on whatever terms CallDomainSetter applies to it.
                ParentObject.SetState_Orientation(val);
            }, newValue);

            // The notice is raised after CallDomainSetter returns, on every set, even when the
            // value given equals the current one; the name must match the public property
            // "Rotation" for the editor to refresh that field.
            OnPropertyChanged("Rotation");
        }
        private TIeeeSymbol GetSymbol()
        {
            return ParentObject.GetState_Symbol();
        }

        private void SetSymbol(TIeeeSymbol newValue)
        {
            CallDomainSetter(val =>
            {
                // The lambda writes through its parameter, not newValue directly, so the value
                // written is the one CallDomainSetter hands in.
                ParentObject.SetState_Symbol(val);
            }, newValue);

            // Raised after the write and named after the public Symbol property, so the editor
            // rereads that one field.
            OnPropertyChanged("Symbol");
        }
        private int GetScaleFactor()
        {
            return ParentObject.GetState_ScaleFactor();
        }

        private void SetScaleFactor(int newValue)
        {
            CallDomainSetter(val =>
            {
                // No range check is made here; whatever value arrives, zero or negative included,
                // is passed straight to the symbol.
                ParentObject.SetState_ScaleFactor(val);
            }, newValue);

            // The string must stay equal to the property name ScaleFactor, or bound editors will
            // not refresh.
            OnPropertyChanged("ScaleFactor");
        }
        private TSize GetLineWidth()
        {
            return ParentObject.GetState_LineWidth();
        }

        private void SetLineWidth(TSize newValue)
        {
            CallDomainSetter(val =>
            {
                // The TSize value goes to the symbol unchanged, with no check here.
                ParentObject.SetState_LineWidth(val);
            }, newValue);

            // Raised after the write, using the public property name LineWidth.
            OnPropertyChanged("LineWidth");
        }
        #endregion
    }
}
