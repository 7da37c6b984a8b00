/*
 * Presents the 3D board's alignment grid settings as bindable properties: an on/off flag, the
 * plane kind, and text fields for the two sizes, the two offsets and the rotation. The constructor
 * captures the grid and the measurement system from the first data object. Every getter reads the
 * grid's current state through that captured grid, formatting lengths with the length converter
 * and rotation with the degree converter. Each setter parses and validates its text first and
 * throws before any change if that fails. It then hands the write to the shared update strategy
 * and raises a change notification for that one property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class Board3dAlignmentGridViewModel : InteractiveProperties.Views.NewWorkflow.PropertyViewModelBase<PcbBoard3DDataObject>
    {
        private readonly LengthValueConverter lengthFormatter;
        private readonly DegreeValueConverter degreeFormatter;
        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// Copied from the first object at construction and again in Update, and every length
        /// getter and setter formats or parses with it, so a change of units shows only after
        /// Update runs.
        /// </summary>
        private MeasurementSystem measurementSystem;
        /// <summary>
        /// The grid of the first data object only. All reads and writes go through it, and
        /// ReleaseDataObjects sets it to null, which the getters tolerate through their
        /// null-conditional calls.
        /// </summary>
        private RT_PCB.IPCB_SketchesGridManager sketchesGrid;

        /// <summary>
        /// The fixed choices offered for the plane kind, each pairing a grid plane value with its
        /// display text. The list is shared by every instance, and SelectedPlaneKind maps the
        /// grid's current plane onto one of these entries.
        /// </summary>
        public static IList<PlaneKindViewModel> PlaneKinds = new List<PlaneKindViewModel>
            {
                new(RT_PCB.TPlaneKind.ePlaneKind_XY, Properties.Resources.PlaneKindXY),
                new(RT_PCB.TPlaneKind.ePlaneKind_XZ, Properties.Resources.PlaneKindXZ),
                new(RT_PCB.TPlaneKind.ePlaneKind_YZ, Properties.Resources.PlaneKindYZ),
                new(RT_PCB.TPlaneKind.ePlaneKind_UV, Properties.Resources.PlaneKindUV),
            };

        public Board3dAlignmentGridViewModel(IReadOnlyList<PcbBoard3DDataObject> dataObjects,
                                             LengthValueConverter lengthFormatter,
                                             DegreeValueConverter degreeFormatter,
                                             PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.degreeFormatter = degreeFormatter;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            sketchesGrid = FirstObjectUnchecked.SketchesGrid;
            measurementSystem = FirstObjectUnchecked.MeasurementSystem;
        }

        public override string PropAutomationId => "Board3dAlignmentGrid";
        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            sketchesGrid = null;
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        /// <summary>
        /// Re-reads the measurement system before notifying, so the length strings reformat in the
        /// new units. The empty property name tells bindings that any property may have changed.
        /// </summary>
        public override void Update()
        {
            measurementSystem = FirstObjectUnchecked.MeasurementSystem;

            OnPropertyChanged(string.Empty);
        }

        public string Name => Properties.Resources.AlignmentGrid;

        /// <summary>
        /// Yields the fixed labels and then the current formatted values, so a search can match
        /// either a label or a shown value. The plane name is skipped when no entry matches the
        /// grid's plane.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Properties.Resources.Board3d_EnableGrid;
            yield return Properties.Resources.Board3d_PlaneKind;
            yield return Properties.Resources.Board3d_HorizontalVerticalSize;
            yield return Properties.Resources.Board3d_HorizontalVerticalOffset;
            yield return Properties.Resources.Rotation;
            if (SelectedPlaneKind is not null)
            {
                yield return SelectedPlaneKind.Name;
            }
            yield return HorizontalSizeString;
            yield return VerticalSizeString;
            yield return HorizontalOffsetString;
            yield return VerticalOffsetString;
            yield return RotationString;
        }

        public bool EnableGrid
        {
            // Reads false once the grid has been released.
            get => sketchesGrid?.GetState_EnableGrid() ?? false;
            set
            {
                // The action ignores the object it is given and writes to the grid captured from
                // the first object, so every call the strategy makes lands on that one grid.
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    _ => sketchesGrid.SetState_EnableGrid(value),
                    PropertyId,
                    nameof(EnableGrid));
                RaisePropertyChanged(nameof(EnableGrid));
            }
        }

        public PlaneKindViewModel SelectedPlaneKind
        {
            // Once the grid is released, the null-conditional call gives null, which equals no
            // entry's plane, so the getter returns null.
            get =>
                PlaneKinds.FirstOrDefault(typeVm => typeVm.PlaneKind == sketchesGrid?.GetState_PlaneKind());

            set
            {
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    _ => sketchesGrid.SetState_PlaneKind(value.PlaneKind),
                    PropertyId,
                    "PlaneKind");
                RaisePropertyChanged(nameof(SelectedPlaneKind));
            }
        }

        public string HorizontalSizeString
        {
            get => (string)lengthFormatter.Convert(sketchesGrid?.GetState_HorizontalSize(), measurementSystem);
            // Parses the text in the current measurement system and also passes the grid's present
            // horizontal size. On failure it throws a validation exception carrying the
            // converter's message, and the grid keeps its value.
            set
            {
                if (!lengthFormatter.TryConvertBack(value,
                        measurementSystem,
                        sketchesGrid.GetState_HorizontalSize(),
                        out int valueNum,
                        out string errorMessage))
                {
                    throw new System.ComponentModel.DataAnnotations.ValidationException(errorMessage);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    _ => sketchesGrid.SetState_HorizontalSize(valueNum),
                    PropertyId,
                    "HorizontalSize");
                RaisePropertyChanged(nameof(HorizontalSizeString));
            }
        }

        public string VerticalSizeString
        {
            get => (string)lengthFormatter.Convert(sketchesGrid?.GetState_VerticalSize(), measurementSystem);
            // Follows the same parse, validate, write and notify sequence as the horizontal size,
            // applied to the vertical size.
            set
            {
                if (!lengthFormatter.TryConvertBack(value,
                        measurementSystem,
                        sketchesGrid.GetState_VerticalSize(),
                        out int valueNum,
                        out string errorMessage))
                {
                    throw new System.ComponentModel.DataAnnotations.ValidationException(errorMessage);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    _ => sketchesGrid.SetState_VerticalSize(valueNum),
                    PropertyId,
                    "VerticalSize");
                RaisePropertyChanged(nameof(VerticalSizeString));
            }
        }

        public string HorizontalOffsetString
        {
            get => (string)lengthFormatter.Convert(sketchesGrid?.GetState_HorizontalOffset(), measurementSystem);
            // Follows the same sequence as the sizes, using the horizontal offset as both the
            // current value and the target.
            set
            {
                if (!lengthFormatter.TryConvertBack(value,
                        measurementSystem,
                        sketchesGrid.GetState_HorizontalOffset(),
                        out int valueNum,
                        out string errorMessage))
                {
                    throw new System.ComponentModel.DataAnnotations.ValidationException(errorMessage);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    _ => sketchesGrid.SetState_HorizontalOffset(valueNum),
                    PropertyId,
                    "HorizontalOffset");
                RaisePropertyChanged(nameof(HorizontalOffsetString));
            }
        }

        public string VerticalOffsetString
        {
            get => (string)lengthFormatter.Convert(sketchesGrid?.GetState_VerticalOffset(), measurementSystem);
            // Follows the same sequence as the sizes, using the vertical offset as both the
            // current value and the target.
            set
            {
                if (!lengthFormatter.TryConvertBack(value,
                        measurementSystem,
                        sketchesGrid.GetState_VerticalOffset(),
                        out int valueNum,
                        out string errorMessage))
                {
                    throw new System.ComponentModel.DataAnnotations.ValidationException(errorMessage);
                }

                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    _ => sketchesGrid.SetState_VerticalOffset(valueNum),
                    PropertyId,
                    "VerticalOffset");
                RaisePropertyChanged(nameof(VerticalOffsetString));
            }
        }

        public string RotationString
        {
            // Rotation is formatted without the measurement system, so a change of units does not
            // alter this text.
            get => degreeFormatter.Convert(sketchesGrid?.GetState_Rotation());
            set
            {
                // Validation is a separate step before ConvertBack, so ConvertBack is reached only
                // with text the converter has already accepted. On failure the error content
                // becomes the exception message.
                var result = degreeFormatter.Validate(value);
                if (!result.IsValid)
                {
                    throw new System.ComponentModel.DataAnnotations.ValidationException(result.ErrorContent.ToString());
                }

                var valueNum = degreeFormatter.ConvertBack(value);
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    _ => sketchesGrid.SetState_Rotation(valueNum),
                    PropertyId,
                    "Rotation");
                RaisePropertyChanged(nameof(RotationString));
            }
        }
    }
}
