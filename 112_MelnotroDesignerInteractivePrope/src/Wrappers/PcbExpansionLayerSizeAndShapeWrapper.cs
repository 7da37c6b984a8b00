/*
 * Exposes a PCB layer's mask-expansion value next to its size and shape for interactive property
 * editing. The nested state object reads the layer's shape and expansion from the PCB data object,
 * and when no shape is set it maps the expansion mode to one of two pseudo-shape codes. The
 * wrapper copies that state in its constructor, offers the two codes as extra shape choices, and
 * tracks per-field "defined" flags. Across a multi-selection, SetDefinedValue computes these flags
 * once and pushes the same values into every wrapper.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers
{
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.Common;
    using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
    using System.Collections.Generic;
    using System.Linq;

    public abstract class PcbExpansionLayerSizeAndShapeWrapper : PcbLayerSizeAndShapeWrapperBase
    {
        private const int CustomPadShapeModificator = 200;

        /// <summary>
        /// Pseudo-shape codes that sit in the same shape list as real shapes, so they must not
        /// collide with the base shape values.
        /// </summary>
        public const int ExpansionRule = 201;

        public const int ExpansionManual = 202;

        private int maskExpansion;
        /// <summary>
        /// True only for the two expansion codes: 201 and 202 give true, and any other value, such
        /// as 200, gives false.
        /// </summary>
        public static bool ShapeIsExpansionBase(int shape)
        {
            return shape == ExpansionRule || shape == ExpansionManual;
        }

        /// <summary>
        /// These flags start true and are lowered by SetDefinedValue when the selected wrappers
        /// disagree on that field.
        /// </summary>
        private bool isDefinedValueMaskExpansion = true;

        private bool isDefinedIsExpansionBaseShapeSelected = true;

        private bool isDefinedIsExpansionManualShapeSelected = true;

        private bool isDefinedIsExpansionRuleShapeSelected = true;

        internal PcbExpansionLayerSizeAndShapeWrapper(
            Basic.TV7_Layer wrappedLayer,
            IMeasurementSystemProvider pcbDataObject,
            ExpansionWrapperState state,
            IOutlineVerticesUpdateService outlineVerticesUpdateService,
            ISettingsService settingsService,
            Basic.TV7_Layer changeDataLayer)
            : base(wrappedLayer, pcbDataObject, state, outlineVerticesUpdateService, settingsService, changeDataLayer)
        {
            // Runs after the base constructor has applied its part of the same state, so both
            // halves come from one snapshot.
            ApplyStateExpansion(state);
        }

        protected void ApplyStateExpansion(ExpansionWrapperState state)
        {
            maskExpansion = state.MaskExpansion;
        }

        protected override void PopulateAvailableShapes(System.Collections.ObjectModel.ObservableCollection<KeyValuePair<int, string>> availableShapesCollection)
        {
            // The expansion entries are added before the base entries, so they appear first in the
            // shape list.
            availableShapesCollection.Add(new KeyValuePair<int, string>(ExpansionRule, Properties.Resources.BoardParameters_ExpansionRule));
            availableShapesCollection.Add(new KeyValuePair<int, string>(ExpansionManual, Properties.Resources.BoardParameters_ExpansionManual));
            base.PopulateAvailableShapes(availableShapesCollection);
        }

        public SmartNumericValue<int> MaskExpansion
        {
            get => (SmartNumericValue<int>)maskExpansion;
            set
            {
                // Stores only the computed result as a plain int and not the SmartNumericValue
                // itself.
                maskExpansion = (int)value.Compute();
                NotifyPropertyChanged(nameof(MaskExpansion), true);
            }
        }

        public bool IsDefinedValueMaskExpansion
        {
            get => isDefinedValueMaskExpansion;
            set
            {
                isDefinedValueMaskExpansion = value;
                NotifyPropertyChanged(nameof(IsDefinedValueMaskExpansion));
            }
        }

        protected override void NotifyAllPropertiesChanged()
        {
            base.NotifyAllPropertiesChanged();
            NotifyPropertyChanged(nameof(MaskExpansion));
        }

        public bool IsDefinedIsExpansionBaseShapeSelected
        {
            get => isDefinedIsExpansionBaseShapeSelected;
            set
            {
                isDefinedIsExpansionBaseShapeSelected = value;
                NotifyPropertyChanged(nameof(IsDefinedIsExpansionBaseShapeSelected));
            }
        }

        public bool IsDefinedIsExpansionManualShapeSelected
        {
            get => isDefinedIsExpansionManualShapeSelected;
            set
            {
                isDefinedIsExpansionManualShapeSelected = value;
                NotifyPropertyChanged(nameof(IsDefinedIsExpansionManualShapeSelected));
            }
        }

        public bool IsDefinedIsExpansionRuleShapeSelected
        {
            get => isDefinedIsExpansionRuleShapeSelected;
            set
            {
                isDefinedIsExpansionRuleShapeSelected = value;
                NotifyPropertyChanged(nameof(IsDefinedIsExpansionRuleShapeSelected));
            }
        }

        /// <summary>
        /// A single false flag, whether from the base or from any of the four expansion fields,
        /// makes the whole value undefined.
        /// </summary>
        public override bool IsDefinedValue => base.IsDefinedValue
                                               && isDefinedValueMaskExpansion
                                               && isDefinedIsExpansionBaseShapeSelected
                                               && isDefinedIsExpansionManualShapeSelected
                                               && isDefinedIsExpansionRuleShapeSelected;

        public override bool SetDefinedValue(bool? definedValue, IEnumerable<object> wrappers)
        {
            // Wrappers of other types are dropped. The list is materialised because it is
            // enumerated by each GetDefinedValue call and again by the loop.
            var pcbWrappers = wrappers.OfType<PcbExpansionLayerSizeAndShapeWrapper>().ToList();
            base.SetDefinedValue(definedValue, pcbWrappers);
            // A non-null definedValue overrides every field. Only when it is null is each flag
            // derived from the selected wrappers' values.
            var customMaskExpansionDefinedValue = definedValue ?? GetDefinedValue(pcbWrappers, p => p.MaskExpansion);

            // Example: with two wrappers of shape 201 and 202, both count as expansion-based for
            // this flag, while the manual and rule flags compare false against true.
            var expansionBaseDefinedValue = definedValue ?? GetDefinedValue(pcbWrappers, p => ShapeIsExpansionBase(p.Shape));
            var expansionManualDefinedValue = definedValue ?? GetDefinedValue(pcbWrappers, p => p.Shape == ExpansionManual);
            var expansionRuleDefinedValue = definedValue ?? GetDefinedValue(pcbWrappers, p => p.Shape == ExpansionRule);

            // Each wrapper receives the same flags, so every wrapper in the selection reports a
            // consistent state.
            foreach (var wrapper in pcbWrappers)
            {
                wrapper.IsDefinedValueMaskExpansion = customMaskExpansionDefinedValue;
                wrapper.IsDefinedIsExpansionBaseShapeSelected = expansionBaseDefinedValue;
                wrapper.IsDefinedIsExpansionManualShapeSelected = expansionManualDefinedValue;
                wrapper.IsDefinedIsExpansionRuleShapeSelected = expansionRuleDefinedValue;
            }

            // Returns the combined flag of this instance, which also reflects the base result set
            // above.
            return IsDefinedValue;
        }

        public class ExpansionWrapperState : WrapperState
        {
            public ExpansionWrapperState(
                string layerName,
                Basic.TV7_Layer layer,
                IPcbLayerSizeAndShapeDataObject pcbDataObject) : base(layerName, layer, pcbDataObject)
            {
                // The expansion mode is consulted only when the base state left Shape at 0. Any
                // mode other than Rule or Manual keeps it at 0.
                if (Shape == 0)
                {
                    var maskExpansionMode = pcbDataObject.GetMaskExpansionMode(layer);
                    if (maskExpansionMode == RT_PCB.TMaskExpansionMode.eMaskExpansionMode_Rule)
                    {
                        Shape = ExpansionRule;
                    }
                    else if (maskExpansionMode == RT_PCB.TMaskExpansionMode.eMaskExpansionMode_Manual)
                    {
                        Shape = ExpansionManual;
                    }
                }
                // The expansion amount is read regardless of mode or shape.
                MaskExpansion = pcbDataObject.GetMaskExpansion(layer);
            }

            public int MaskExpansion { get; set; }
        }
    }
}
