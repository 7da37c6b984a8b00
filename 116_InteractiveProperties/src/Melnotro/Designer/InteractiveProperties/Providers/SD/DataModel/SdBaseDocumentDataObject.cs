/*
 * Exposes a drawing document's measurement system as one property. A read goes through the
 * document's units object and falls back to Metric when either the document or its units is
 * missing. A write is skipped entirely when there is no document. Otherwise it is routed through
 * CallDomainSetter to the units object and followed by a change notification.
 */
using System.ComponentModel.Composition;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Rt_SystemDesign;
using MeasurementSystem = Rt_SystemDesign.MeasurementSystem;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel
{
    public abstract class SdBaseDocumentDataObject : SdBaseDataObject
    {
        #region Properties

        public MeasurementSystem MeasurementSystem
        {
            get => GetMeasurementSystem();
            set => SetMeasurementSystem(value);
        }
        
        /// <summary>
        /// The as cast yields null when the parent is not an IDrawingDocument; the getter and the
        /// setter both check for that.
        /// </summary>
        protected IDrawingDocument ParentObject => base.ParentObject as IDrawingDocument;

        #endregion

        #region Setters/Getters
        
        /// <summary>
        /// Each ?. short-circuits to null, so a missing document or missing units both end at the
        /// Metric fallback.
        /// </summary>
        private MeasurementSystem GetMeasurementSystem()
            => ParentObject?.GetDocumentUnits()?.GetMeasurementSystem() ?? MeasurementSystem.Metric;

        private void SetMeasurementSystem(MeasurementSystem newValue)
        {
            // Returning early also skips the notification, so listeners are not told of a change
            // that was never applied.
            if(ParentObject == null)
                return;
            
            CallDomainSetter(val =>
            {
                ParentObject.GetDocumentUnits().SetMeasurementSystem((MeasurementSystem)val);

            }, newValue);

            OnPropertyChanged(nameof(MeasurementSystem));
        }
        
        #endregion Setters/Getters

        #region Constructors

        protected SdBaseDocumentDataObject() { }

        protected SdBaseDocumentDataObject(IDrawingDocument parentObject, IDataObjectHelper dataObjectHelper)
            : base(parentObject, dataObjectHelper)
        { }

        #endregion Constructors
    }
}
