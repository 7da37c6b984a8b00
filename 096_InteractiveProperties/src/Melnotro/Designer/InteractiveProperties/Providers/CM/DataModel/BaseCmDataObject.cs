using System.Linq;
using InteractiveProperties.Providers.CM.DataModel.Wrappers;
using Melnotro.ConstraintsManager.Abstractions.Integrations.IppIntegrations;
using Melnotro.Data.Dimensional;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel
{
    /// <summary>
    /// Base of the Constraints Manager data objects: the document options and validation results
    /// every page shows.
    /// </summary>
    public abstract class BaseCmDataObject : BaseDataObject
    {
        private IValidationWrapper[] validationConclusion;

        protected BaseCmDataObject(IConstraintsManagerEntity parentObject)
            : base(parentObject, null)
        {
        }

        protected new IConstraintsManagerEntity ParentObject => (IConstraintsManagerEntity)base.ParentObject;

        public void SwitchToDialogView() => ParentObject.SwitchToDialogView();

        /// <summary>
        /// The results are read again after a validation, so the panel shows the new ones.
        /// </summary>
        public void ValidateDocument()
        {
            ParentObject.ValidateDocument();
            validationConclusion = null;
        }

        /// <summary>
        /// Kept between reads, so the view keeps its handlers on the same groups.
        /// </summary>
        public IValidationWrapper[] ValidationConclusion =>
            validationConclusion ?? (validationConclusion = ValidationWrapper.Flatten(ParentObject.GetValidationConclusions(), ParentObject).ToArray());

        public bool IsSyncRequired => ParentObject.GetIsSyncRequired();

        public void ExecuteSync() => ParentObject.ExecuteSync();

        public UnitSystem DisplayUnit
        {
            get => ParentObject.GetDisplayUnit();
            set => ParentObject.SetDisplayUnit(value);
        }

        public bool ZoomSelected
        {
            get => ParentObject.GetZoomSelected();
            set => ParentObject.SetZoomSelected(value);
        }

        public bool SelectPrimitives
        {
            get => ParentObject.GetSelectPrimitives();
            set => ParentObject.SetSelectPrimitives(value);
        }

        public DeselectOverlayKind DeselectOverlayKind
        {
            get => (DeselectOverlayKind)ParentObject.GetDeselectOverlayKind();
            set => ParentObject.SetDeselectOverlayKind((int)value);
        }
    }
}
