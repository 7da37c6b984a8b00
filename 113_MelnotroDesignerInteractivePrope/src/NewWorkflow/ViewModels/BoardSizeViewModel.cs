/*
 * Shows read-only size figures for a PCB board: horizontal and vertical extent, area, components
 * area and density. Each figure is a string computed on demand from the first data object through
 * GetFromFirstObjectChecked and a converter. Lengths and areas use the document's measurement
 * system, and density uses fixed percentage settings. Nothing is stored, so Update only raises a
 * blanket change notification and every string is recomputed.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardSizeViewModel : PropertyViewModelBase<PcbBoardDataObject>
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly AreaValueConverter areaFormatter;
        private readonly DoublePercentageConvertor percentageConvertor;

        public BoardSizeViewModel(IReadOnlyList<PcbBoardDataObject> dataObjects, LengthValueConverter lengthFormatter, AreaValueConverter areaFormatter, DoublePercentageConvertor percentageConvertor) : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.areaFormatter = areaFormatter;
            this.percentageConvertor = percentageConvertor;
        }

        public override void Update()
        {
            OnPropertyChanged(String.Empty);
        }

        /// <summary>
        /// Labels come first, then the current formatted values. A search therefore matches both a
        /// caption and a shown number, such as a board width.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Properties.Resources.Horizontal_;
            yield return Properties.Resources.Vertical_;
            yield return Properties.Resources.Area_;
            yield return Properties.Resources.ComponentsArea_;
            yield return Properties.Resources.Density_;

            yield return HorizontalString;
            yield return VerticalString;
            yield return AreaString;
            yield return ComponentsAreaString;
            yield return DensityString;
        }

        public override string PropAutomationId => "BoardSize";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        #region Overrides of ChangeNotifierBase

        /// <summary>
        /// Nothing else needs refreshing from this view model, since it never writes to the model.
        /// </summary>
        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        #endregion

        /// <summary>
        /// Horizontal size is the outline bounding rectangle's width, x2 minus x1. For example, x1
        /// = 1000 and x2 = 6000 pass 5000 to the length converter.
        /// </summary>
        public string HorizontalString => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.BoardOutlineBoundingRectangle.x2 - f.BoardOutlineBoundingRectangle.x1, f.MeasurementSystem));
        /// <summary>
        /// Vertical size is y2 minus y1 of the same bounding rectangle, formatted the same way.
        /// </summary>
        public string VerticalString => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.BoardOutlineBoundingRectangle.y2 - f.BoardOutlineBoundingRectangle.y1, f.MeasurementSystem));
        public string AreaString => GetFromFirstObjectChecked(f => (string)areaFormatter.Convert(f.Area, f.MeasurementSystem));
        public string ComponentsAreaString => GetFromFirstObjectChecked(f => (string)areaFormatter.Convert(f.ComponentsArea, f.MeasurementSystem));
        /// <summary>
        /// Density ignores the measurement system and uses the static percentage settings instead.
        /// </summary>
        public string DensityString => GetFromFirstObjectChecked(f => (string)percentageConvertor.Convert(f.Density, ConvertorPercentageSettings));

        /// <summary>
        /// Settings shared by every instance and handed to the percentage converter: factor 100 and
        /// 2 rounding digits.
        /// </summary>
        private static readonly DoubleConvertorPercentageSettings ConvertorPercentageSettings = new()
        {
            Factor = 100,
            RoundDigits = 2,
        };
    }
}
