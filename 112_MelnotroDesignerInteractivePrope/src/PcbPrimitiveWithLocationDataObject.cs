/*
 * Exposes a PCB primitive's location as two public integer properties, X and Y, while subclasses
 * supply the raw coordinate reads and writes. Reading passes the subclass's raw value through
 * TranslateXCoordForGet or TranslateYCoordForGet. Writing translates the value first, hands it to
 * CallDomainSetter with a lambda that calls the subclass setter, and then raises a property change
 * under the matching name constant.
 */
using RT_PCB;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public abstract class PcbPrimitiveWithLocationDataObject : PcbPrimitiveDataObject, IPcbPrimitiveWithLocation
    {
        #region Constructors

        public PcbPrimitiveWithLocationDataObject() : base() {}

        public PcbPrimitiveWithLocationDataObject(IPCB_Primitive parentObject, Melnotro.Designer.InteractiveProperties.Contracts.IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper) {}

        #endregion


        #region Constants

        /// <summary>
        /// Specify Name of Property X to use it in NotifyPropertyChanged
        /// </summary>
        public const string XPropertyName = "X";

        /// <summary>
        /// Specify Name of Property Y to use it in NotifyPropertyChanged
        /// </summary>
        public const string YPropertyName = "Y";

        #endregion


        #region Abstract methods

        /// <summary>
        /// Returns the raw X coordinate; X's getter translates it before callers see it.
        /// </summary>
        protected abstract int GetLocationX();

        protected abstract int GetLocationY();

        /// <summary>
        /// Receives the value already converted by TranslateXCoordForSet, not the value assigned to
        /// X.
        /// </summary>
        protected abstract void SetLocationX(int newValue);

        protected abstract void SetLocationY(int newValue);

        #endregion


        #region Interface members

        public int X
        {
            get
            {
                return GetX();
            }
            set
            {
                SetX(value);
            }
        }

        public int Y
        {
            get
            {
                return GetY();
            }
            set
            {
                SetY(value);
            }
        }

        #endregion


        #region Private methods

        private int GetX()
        {
            int coord = GetLocationX();
            return TranslateXCoordForGet(coord);
        }

        private void SetX(int newValue)
        {
            // Translation happens before CallDomainSetter runs, and the lambda leaves the actual
            // write to CallDomainSetter.
            CallDomainSetter(val => SetLocationX(val), TranslateXCoordForSet(newValue));
            // Raised after the write, with the name matching the X property.
            OnPropertyChanged(XPropertyName);
        }

        private int GetY()
        {
            int coord = GetLocationY();
            return TranslateYCoordForGet(coord);
        }

        private void SetY(int newValue)
        {
            // Same order as SetX: translate, write through CallDomainSetter, then notify under the
            // Y name.
            CallDomainSetter(val => SetLocationY(val), TranslateYCoordForSet(newValue));
            OnPropertyChanged(YPropertyName);
        }

        #endregion
    }
}
