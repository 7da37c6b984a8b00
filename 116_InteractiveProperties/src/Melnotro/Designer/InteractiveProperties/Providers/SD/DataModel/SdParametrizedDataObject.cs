/*
 * Presents a parametrized drawing primitive to the property editor: its parameter list and the
 * designator's text, visibility, font, position and lock state. Reads go straight to the parent
 * primitive, or to a linked property source that is fetched from it once and then cached. Writes
 * go through base.CallDomainSetter and then raise PropertyChanged. Edits to X, Y and autoposition
 * are built on the whole DesignatorPosition value, so changing one field rewrites the full
 * position. Document exposes the primitive's drawing document, and the group-update methods
 * forward to it.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using InteractiveProperties.Providers.SD.DataModel.Helpers;
using InteractiveProperties.Providers.SD.DataModel.Services;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public abstract class SdParametrizedDataObject : SdBaseDataObject
    {
        /// <summary>
        /// Cached once GetDesignator returns a non-null source; until then each DesignatorSource
        /// read asks the parent again.
        /// </summary>
        private Rt_SystemDesign.ILinkedPropertySource designatorSource;
        /// <summary>
        /// Created on the first DesignatorFont read from the cached source's font and reused
        /// afterwards.
        /// </summary>
        private SdFontWrapper designatorFont;

        #region General/About Parameters

        /// <summary>
        /// Rebuilt on every read, so each access yields a new collection holding the parent's
        /// parameters at that moment.
        /// </summary>
        public ViewModelWrapperCollection<ISdParameter> Parameters => GetParameters();

        private ViewModelWrapperCollection<ISdParameter> GetParameters()
        {
            // The wrapper collection is given this object as its single owner.
            var collection = new SdParameterWrapperCollection(new SdParametrizedDataObject[] { this });
            // With no parent, or a parent that fails the cast in ParentObject, the
            // CollectionHelper.Empty result is used instead.
            var parameters = ParentObject?.GetParameters() ?? CollectionHelper.Empty<Rt_SystemDesign.IDrawingObjectParameter>();
            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    // Each raw parameter gets its own SdParameterWrapper, added in the parent's
                    // enumeration order.
                    var wrapper = new SdParameterWrapper(parameter);
                    collection.Add(wrapper);
                }
            }
            return collection;
        }

        #endregion

        #region General Functions

        /// <summary>
        /// Both add and remove do nothing when ParentObject is null, because of the ?. call.
        /// </summary>
        public void AddParameter(string name, string value) => ParentObject?.AddParameter(name, value);

        public void RemoveParameter(string parameterName) => ParentObject?.RemoveParameter(parameterName);

        public bool ExistParameterName(string parameterName)
        {
            var parameters = ParentObject?.GetParameters() ?? CollectionHelper.Empty<Rt_SystemDesign.IDrawingObjectParameter>();
            // String == is ordinal and case-sensitive, so a parameter named R1 does not match r1.
            return parameters.Any(parameter => parameter.GetName() == parameterName);
        }

        #endregion

        #region Designator

        public Rt_SystemDesign.IDrawingDocument Document => ParentObject?.GetGraphicalDocument();

        public Rt_SystemDesign.ILinkedPropertySource DesignatorSource => designatorSource ??=
            ParentObject?.GetDesignator();

        public double DesignatorPositionX
        {
            get => DesignatorPosition.X;
            // Only a changed X goes further. Example: X is 10, so assigning 10 does nothing.
            // Assigning 12 builds a new position from the current one with only positionX passed,
            // writes it through DesignatorPosition (raising DesignatorPosition changed), then
            // raises DesignatorPositionX changed.
            set
            {
                if (DesignatorPosition.X != value)
                {
                    DesignatorPosition = PositionService.GetChangedPosition(DesignatorPosition, positionX: value);
                    OnPropertyChanged(nameof(DesignatorPositionX));
                }
            }
        }

        public double DesignatorPositionY
        {
            get => DesignatorPosition.Y;
            set
            {
                if (DesignatorPosition.Y != value)
                {
                    DesignatorPosition = PositionService.GetChangedPosition(DesignatorPosition, positionY: value);
                    OnPropertyChanged(nameof(DesignatorPositionY));
                }
            }
        }

        /// <summary>
        /// Same pattern as X and Y: only the autoposition flag is passed to GetChangedPosition, and
        /// notifications fire only on a real change.
        /// </summary>
        public bool DesignatorAutoposition
        {
            get => DesignatorPosition.Autoposition;
            set
            {
                if (DesignatorPosition.Autoposition != value)
                {
                    DesignatorPosition = PositionService.GetChangedPosition(DesignatorPosition, autoposition: value);
                    OnPropertyChanged(nameof(DesignatorAutoposition));
                }
            }
        }

        public SdFontWrapper DesignatorFont
        {
            get
            {
                // Returns null when there is no designator source and does not cache that null, so
                // a later read can still create the wrapper.
                if (DesignatorSource is null) return null;
                return designatorFont ??= new SdFontWrapper(DesignatorSource.GetPrimitiveFont());
            }
        }

        #endregion

        /// <summary>
        /// Group updates forward to the drawing document's BeginUpdate and EndUpdate, and are
        /// skipped silently when no document is reachable.
        /// </summary>
        public override void BeginGroupUpdate()
        {
            Document?.BeginUpdate();
        }

        public override void EndGroupUpdate()
        {
            Document?.EndUpdate();
        }
        
        /// <summary>
        /// Public accessor for the typed parent, since ParentObject itself is protected.
        /// </summary>
        public Rt_SystemDesign.IParametrizedDrawingPrimitive GetParentObject() => ParentObject;

        #region Constructors

        public SdParametrizedDataObject()
            : base()
        {
        }

        /// <summary>
        /// Hands the parent primitive and helper to the base constructor; no designator state is
        /// read here, because the source is fetched lazily.
        /// </summary>
        public SdParametrizedDataObject(Rt_SystemDesign.IParametrizedDrawingPrimitive parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Uses as, so a base parent that is not a parametrized primitive reads as null here.
        /// </summary>
        protected Rt_SystemDesign.IParametrizedDrawingPrimitive ParentObject => base.ParentObject as Rt_SystemDesign.IParametrizedDrawingPrimitive;

        /// <summary>
        /// These properties forward to the private getter and setter pairs below. Each setter
        /// notifies unconditionally, even when the new value equals the old one.
        /// </summary>
        public string Designator
        {
            get => GetDesignator();
            set => SetDesignator(value);
        }

        public bool DesignatorVisible
        {
            get => GetDesignatorVisible();
            set => SetDesignatorVisible(value);
        }

        public Rt_SystemDesign.FontStyle DesignatorFontStyle
        {
            get => GetDesignatorFontStyle();
            set => SetDesignatorFontStyle(value);
        }

        /// <summary>
        /// Each read queries the source afresh; the X, Y and autoposition setters read it twice per
        /// set, once to compare and once to build the new value.
        /// </summary>
        public Rt_SystemDesign.Position DesignatorPosition
        {
            get => GetDesignatorPosition();
            set => SetDesignatorPosition(value);
        }

        public bool DesignatorLockPropertyValue
        {
            get => GetDesignatorLockPropertyValue();
            set => SetDesignatorLockPropertyValue(value);
        }

        #endregion

        #region Getters and Setters

        private string GetDesignator()
        {
            return DesignatorSource.GetValue();
        }

        private void SetDesignator(string newValue)
        {
            // The write is handed to CallDomainSetter as a lambda so the base class performs the
            // actual domain call; PropertyChanged follows once it returns.
            base.CallDomainSetter(val => DesignatorSource.SetValue(val), newValue);
            OnPropertyChanged(nameof(Designator));
        }

        private bool GetDesignatorVisible()
        {
            return DesignatorSource.GetVisible();
        }

        private void SetDesignatorVisible(bool newValue)
        {
            base.CallDomainSetter(val => DesignatorSource.SetVisible(val), newValue);
            OnPropertyChanged(nameof(DesignatorVisible));
        }

        private Rt_SystemDesign.FontStyle GetDesignatorFontStyle()
        {
            return DesignatorSource.GetFontStyle();
        }

        private void SetDesignatorFontStyle(Rt_SystemDesign.FontStyle newValue)
        {
            base.CallDomainSetter(val => DesignatorSource.SetFontStyle(val), newValue);
            OnPropertyChanged(nameof(DesignatorFontStyle));
        }

        private Rt_SystemDesign.Position GetDesignatorPosition()
        {
            return DesignatorSource.GetPosition();
        }

        private void SetDesignatorPosition(Rt_SystemDesign.Position newValue)
        {
            base.CallDomainSetter(val => DesignatorSource.SetPosition(val), newValue);
            OnPropertyChanged(nameof(DesignatorPosition));
        }

        private bool GetDesignatorLockPropertyValue()
        {
            return DesignatorSource.GetLockPropertyValue();
        }

        private void SetDesignatorLockPropertyValue(bool newValue)
        {
            base.CallDomainSetter(val => DesignatorSource.SetLockPropertyValue(val), newValue);
            OnPropertyChanged(nameof(DesignatorLockPropertyValue));
        }

        #endregion
    }
}
