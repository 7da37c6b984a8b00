/*
 * Represents one row of the vertex table, tied to a fixed index into a polygonal object. Each
 * getter formats the object's current value live, and each setter parses the text, writes it
 * through the update strategy and raises its own change notification. After ReleaseComObjects
 * drops the object reference, every getter returns null.
 */
using System;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.OutlineVertices
{
    internal class PcbPolyEdgeViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Holds the same text as the Index property's name.
        /// </summary>
        public const string IndexFieldName = "Index";

        private readonly LengthValueConverter lengthFormatter;
        private readonly AngleConverter angleConverter;
        private readonly IUpdateStrategy updateStrategy;
        private readonly Guid propertyId;
        private IPolygonalObject polygonalDataObject;

        public PcbPolyEdgeViewModel(int index, IPolygonalObject polygonalDataObject, LengthValueConverter lengthFormatter, AngleConverter angleConverter,
            IUpdateStrategy updateStrategy, Guid propertyId)
        {
            this.polygonalDataObject = polygonalDataObject;
            this.lengthFormatter = lengthFormatter;
            this.angleConverter = angleConverter;
            this.updateStrategy = updateStrategy;
            this.propertyId = propertyId;
            Index = index;
        }

        /// <summary>
        /// Only the reference is dropped; the index and the converters stay.
        /// </summary>
        public void ReleaseComObjects()
        {
            polygonalDataObject = null;
        }

        public int Index { get; }

        public string XString
        {
            get
            {
                if (polygonalDataObject == null)
                {
                    return null;
                }

                return lengthFormatter.Convert(polygonalDataObject.GetX(Index), polygonalDataObject.MeasurementSystem);
            }
            set
            {
                // The current X is passed to TryConvertBack, and the same variable receives the
                // parsed result.
                var valueInt = polygonalDataObject.GetX(Index);
                if (!lengthFormatter.TryConvertBack(value, polygonalDataObject.MeasurementSystem, valueInt, out valueInt, out var errorMessage))
                {
                    // Throwing ValidationException with the converter's message rejects the edited
                    // text, and nothing is written to the object.
                    throw new ValidationException(errorMessage);
                }

                // The update strategy takes a list of objects, so this row's single object is
                // wrapped in a one-element array.
                updateStrategy.ExecuteUpdate(new IPolygonalObject[] { polygonalDataObject }, _ =>
                    {
                        polygonalDataObject.SetX(valueInt, Index);
                    },
                    propertyId,
                    string.Empty);

                OnPropertyChanged(nameof(XString));
            }
        }

        public string YString
        {
            get
            {
                if (polygonalDataObject == null)
                {
                    return null;
                }

                return lengthFormatter.Convert(polygonalDataObject.GetY(Index), polygonalDataObject.MeasurementSystem);
            }
            set
            {
                // Works the same way as the X setter, using the Y getter and setter.
                var valueInt = polygonalDataObject.GetY(Index);

                if (!lengthFormatter.TryConvertBack(value, polygonalDataObject.MeasurementSystem, valueInt, out valueInt,
                        out var errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }

                updateStrategy.ExecuteUpdate(new IPolygonalObject[] { polygonalDataObject }, _ =>
                    {
                        polygonalDataObject.SetY(valueInt, Index);
                    },
                    propertyId,
                    string.Empty);

                OnPropertyChanged(nameof(YString));
            }
        }

        public string AngleString
        {
            get
            {
                if (polygonalDataObject == null)
                {
                    return null;
                }

                // Angles are shown with the converter's rounded style.
                return angleConverter.Convert(polygonalDataObject.GetAngle(Index), DoubleStyles.Rounded);
            }
            set
            {
                // The angle converter returns no message, so the error text is built here from the
                // rejected input.
                if (!angleConverter.TryConvertBack(value, out var valueDouble))
                {
                    throw new ValidationException($"Cannot convert the string \"{value}\" to a number");
                }

                updateStrategy.ExecuteUpdate(new IPolygonalObject[] { polygonalDataObject }, _ =>
                    {
                        polygonalDataObject.SetAngle(valueDouble, Index);
                    },
                    propertyId,
                    string.Empty);

                OnPropertyChanged(nameof(AngleString));
            }
        }
    }
}
