/*
 * Exposes a drawing picture's placement and shape for property editing: start point, width,
 * height, rotation and the aspect-ratio flag. Each getter reads the picture live through the typed
 * ParentObject. Each setter hands the value to base.CallDomainSetter with a lambda that calls the
 * matching picture setter, then raises PropertyChanged for that property. Document gives
 * IDocumentHolder consumers the picture's drawing document.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public class SdPictureDataObject : SdBaseDataObject, IDocumentHolder
    {
        #region Document

        /// <summary>
        /// Null when there is no parent or it is not a picture, because ParentObject uses as and
        /// this line uses ?..
        /// </summary>
        public Rt_SystemDesign.IDrawingDocument Document => ParentObject?.GetGraphicalDocument();

        #endregion

        #region Constructors

        public SdPictureDataObject()
            : base()
        {
        }

        public SdPictureDataObject(Rt_SystemDesign.IDrawingObjectPicture parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts the base parent with as, so a parent of another type reads as null.
        /// </summary>
        protected Rt_SystemDesign.IDrawingObjectPicture ParentObject => base.ParentObject as Rt_SystemDesign.IDrawingObjectPicture;

        /// <summary>
        /// Fixed identifier this class reports to the base.
        /// </summary>
        public override int ObjectId => 9;

        public double StartPointX
        {
            get => GetStartPointX();
            set => SetStartPointX(value);
        }

        public double StartPointY
        {
            get => GetStartPointY();
            set => SetStartPointY(value);
        }

        public double Width
        {
            get => GetWidth();
            set => SetWidth(value);
        }

        public double Height
        {
            get => GetHeight();
            set => SetHeight(value);
        }

        /// <summary>
        /// Rotation is held as an int, so fractional angles cannot be set through this property.
        /// </summary>
        public int Rotation
        {
            get => GetRotation();
            set => SetRotation(value);
        }

        public bool MaintainAspectRatio
        {
            get => GetMaintainAspectRatio();
            set => SetMaintainAspectRatio(value);
        }

        #endregion

        #region Getters and Setters

        private double GetStartPointX()
        {
            return ParentObject.GetStartPointX();
        }

        private void SetStartPointX(double newValue)
        {
            // No equality check comes before the write, so assigning the current value still calls
            // the domain setter and raises PropertyChanged.
            base.CallDomainSetter(val => ParentObject.SetStartPointX(val), newValue);
            OnPropertyChanged(nameof(StartPointX));
        }

        private double GetStartPointY()
        {
            return ParentObject.GetStartPointY();
        }

        private void SetStartPointY(double newValue)
        {
            base.CallDomainSetter(val => ParentObject.SetStartPointY(val), newValue);
            OnPropertyChanged(nameof(StartPointY));
        }

        private double GetWidth()
        {
            return ParentObject.GetWidth();
        }

        private void SetWidth(double newValue)
        {
            // Width and Height are set independently here; setting one does not touch the other,
            // whatever MaintainAspectRatio holds.
            base.CallDomainSetter(val => ParentObject.SetWidth(val), newValue);
            OnPropertyChanged(nameof(Width));
        }

        private double GetHeight()
        {
            return ParentObject.GetHeight();
        }

        private void SetHeight(double newValue)
        {
            base.CallDomainSetter(val => ParentObject.SetHeight(val), newValue);
            OnPropertyChanged(nameof(Height));
        }

        private int GetRotation()
        {
            return ParentObject.GetRotation();
        }

        private void SetRotation(int newValue)
        {
            base.CallDomainSetter(val => ParentObject.SetRotation(val), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private bool GetMaintainAspectRatio()
        {
            return ParentObject.GetMaintainAspectRatio();
        }

        private void SetMaintainAspectRatio(bool newValue)
        {
            base.CallDomainSetter(val => ParentObject.SetMaintainAspectRatio(val), newValue);
            OnPropertyChanged(nameof(MaintainAspectRatio));
        }

        #endregion
    }
}
