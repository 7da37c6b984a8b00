/*
 * Generic base for the primitive view models. It keeps font wrapper inspections in step with the
 * selection: when the selection changes, the inspection registered under each font-bearing
 * object's FontPropertyName is removed, and after the change one is registered for each
 * font-bearing object. It also derives the measurement system from the first object's document.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using InteractiveProperties.Providers.SD.Views.Behaviors;
using Rt_SystemDesign;
using System.Collections.Generic;
using System.Linq;
using MeasurementSystem = Melnotro.Designer.InteractiveProperties.Contracts.MeasurementSystem;
using MeasurementSystemRT = Rt_SystemDesign.MeasurementSystem;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views {


    public class SdPrimitiveViewModel<T> : SdBaseViewModel where T : IDataObject, IDocumentHolder {

        public override IEnumerable<System.Type> GetAssociatedBehaviorTypes() {
            // A subclass that overrides this replaces the whole list, so it has to name
            // SdIsReadOnlyBehavior again to keep it, as SdTextViewModel does.
            return new List<System.Type>() { typeof(SdIsReadOnlyBehavior) };
        }

        [ViewGeneratorIgnore]
        public IEnumerable<T> DataObjects {
            get { return DataObjectsInternal?.Cast<T>(); }
            set {
                if (DataObjectsInternal == value) {
                    return;
                }

                DataObjectsInternal = value.Cast<IDataObject>();

                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// A null anywhere in the chain, such as no selection or no document, makes the comparison
        /// false, so an empty selection reports Imperial.
        /// </summary>
        public override MeasurementSystem MeasurementSystem =>
            DataObjects?.FirstOrDefault()?.Document?.GetDocumentUnits().GetMeasurementSystem() == MeasurementSystemRT.Metric ? MeasurementSystem.Metric : MeasurementSystem.Imperial;

        protected override void OnDataObjectsChanged() {
            base.OnDataObjectsChanged();
            IList<ISdFont> fonts = GetDataObjectsSupportISchFont();
            if (fonts.Any()) {
                foreach (var fonts_item in fonts) {
                    WrapperInspect(fonts_item.FontPropertyName, fonts_item.Font);
                }
            }
        }

        protected override void OnDataObjectsChanging() {
            // Removes inspections by the same FontPropertyName keys that OnDataObjectsChanged
            // registers, so both calls must see the same objects for the registrations to stay
            // paired.
            base.OnDataObjectsChanging();
            IList<ISdFont> fonts = GetDataObjectsSupportISchFont();
            if (fonts.Any()) {
                foreach (var fonts_item in fonts) {
                    RemoveWrapperInspect(fonts_item.FontPropertyName);
                }
            }
        }

        protected IList<ISdFont> GetDataObjectsSupportISchFont() {
            // Returns an empty list rather than null when there is no selection. Objects that
            // don't implement ISdFont are skipped.
            List<ISdFont> fonts = new List<ISdFont>();
            if (DataObjectsInternal != null) {
                foreach (var dataObject in DataObjectsInternal.Where(d => d is ISdFont)) {
                    fonts.Add((ISdFont)dataObject);
                }
            }
            return fonts;
        }

        protected override void OnReload() {
            // Each font wrapper re-announces its properties before the base reload runs.
            foreach (var dataObject in GetDataObjectsSupportISchFont()) {
                dataObject.Font.NotifyPropertiesChanged();
            }

            base.OnReload();
        }
    }
}
