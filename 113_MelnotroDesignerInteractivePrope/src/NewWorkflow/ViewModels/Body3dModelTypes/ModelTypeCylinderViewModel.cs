/*
 * Exposes a cylinder 3D body's height, radius, X/Y/Z rotation and standoff height as editable text
 * for the checked body objects, with increase and decrease commands for the rotations and the
 * standoff height. Text setters parse input into a queue of per-object values, and the commands
 * build that queue from each object's current value plus or minus a step. Both routes feed a
 * shared Set helper, which writes through the update strategy and then raises change notifications
 * for the text and its IsDefined flag. Rotations are normalized into [0, 360) on write, while
 * lengths are stored as given.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes
{
    internal class ModelTypeCylinderViewModel : ModelTypeContainerViewModel
    {
        public ModelTypeCylinderViewModel(Body3dModelTypesViewModel owner, SmartNumericDoubleConverter doubleConverter, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(owner, doubleConverter, lengthFormatter, propertiesSharedData)
        {
            OnDecreaseRotationXCommand = new SimpleCommand(OnDecreaseRotationX);
            OnIncreaseRotationXCommand = new SimpleCommand(OnIncreaseRotationX);
            OnDecreaseRotationYCommand = new SimpleCommand(OnDecreaseRotationY);
            OnIncreaseRotationYCommand = new SimpleCommand(OnIncreaseRotationY);
            OnDecreaseRotationZCommand = new SimpleCommand(OnDecreaseRotationZ);
            OnIncreaseRotationZCommand = new SimpleCommand(OnIncreaseRotationZ);
            OnDecreaseModelStandoffHeightCommand = new SimpleCommand(OnDecreaseModelStandoffHeight);
            OnIncreaseModelStandoffHeightCommand = new SimpleCommand(OnIncreaseModelStandoffHeight);
        }

        /// <summary>
        /// Yields the property labels first and then their current display strings, so a search can
        /// match either a label or a value.
        /// </summary>
        public override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Body3d_CylinderHeight;
            yield return Resources.Body3d_CylinderRadius;

            yield return Resources.Body3d_RotationX;
            yield return Resources.Body3d_RotationY;
            yield return Resources.Body3d_RotationZ;

            yield return Resources.Body3d_ModelStandoffHeight;

            yield return CylinderHeightString;
            yield return CylinderRadiusString;

            yield return RotationXString;
            yield return RotationYString;
            yield return RotationZString;

            yield return ModelStandoffHeightString;
        }

        public string CylinderHeightString
        {
            // Only the first checked object's height is formatted, using the measurement system
            // also read from the first checked object.
            get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.CylinderHeight), MeasurementSystem);
            set
            {
                // The current heights of the objects being updated are passed so the converter can
                // produce one result per object; an invalid entry throws before anything is
                // changed.
                var valuesNum = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(b => b.CylinderHeight));

                // Each call of the action dequeues one value, so the queue must hold a value for
                // every object the strategy updates, in the same order.
                UpdateWithStrategy(body3d => body3d.CylinderHeight = valuesNum.Dequeue(), nameof(Pcb3DBodyDataObject.CylinderHeight));
                RaisePropertyChanged(nameof(CylinderHeightString));

                // The IsDefined flag depends on the values just written, so it is re-read along
                // with the text.
                RaisePropertyChanged(nameof(IsDefinedCylinderHeight));
            }
        }

        public bool IsDefinedCylinderHeight => GetIsPropertyValueDefined(body3d => body3d.CylinderHeight);

        public string CylinderRadiusString
        {
            get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.CylinderRadius), MeasurementSystem);
            set
            {
                var valuesNum = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(b => b.CylinderRadius));

                UpdateWithStrategy(body3d => body3d.CylinderRadius = valuesNum.Dequeue(), nameof(Pcb3DBodyDataObject.CylinderRadius));
                RaisePropertyChanged(nameof(CylinderRadiusString));

                RaisePropertyChanged(nameof(IsDefinedCylinderRadius));
            }
        }

        public bool IsDefinedCylinderRadius => GetIsPropertyValueDefined(body3d => body3d.CylinderRadius);

        public string RotationXString
        {
            // Angles are formatted by the double converter with no measurement system, unlike the
            // length properties.
            get => GetFromFirstObjectChecked(f => (string)doubleConverter.Convert(f.RotationX, null));
            set
            {
                // Parses the typed angles; SetRotationX then normalizes each one, so entering 370
                // stores 10.
                var values = GetDoubleNumericValue(value, GetDataObjectsValuesUnchecked(b => b.RotationX));
                SetRotationX(values);
            }
        }

        public ICommand OnDecreaseRotationXCommand { get; }

        public ICommand OnIncreaseRotationXCommand { get; }

        public bool IsDefinedRotationX => GetIsPropertyValueDefined(body3d => body3d.RotationX);

        private void OnDecreaseRotationX()
        {
            // Each object steps by its own RotationStep: with RotationX 10 and a step of 15 the
            // decrease yields -5, which SetRotationX stores as 355.
            SetRotationX(GetDataObjectsValuesUnchecked(b => b.RotationX - b.RotationStep));
        }

        private void OnIncreaseRotationX()
        {
            SetRotationX(GetDataObjectsValuesUnchecked(b => b.RotationX + b.RotationStep));
        }

        private void SetRotationX(Queue<double> values)
        {
            // Normalization happens inside the action, so both typed and stepped values end up in
            // [0, 360).
            UpdateWithStrategy(body3d => body3d.RotationX = GetNormalizedAngle(values.Dequeue()), nameof(Pcb3DBodyDataObject.RotationX));
            RaisePropertyChanged(nameof(RotationXString));

            RaisePropertyChanged(nameof(IsDefinedRotationX));
        }

        public string RotationYString
        {
            get => GetFromFirstObjectChecked(f => (string)doubleConverter.Convert(f.RotationY, null));
            set
            {
                var values = GetDoubleNumericValue(value, GetDataObjectsValuesUnchecked(b => b.RotationY));
                SetRotationY(values);
            }
        }

        public ICommand OnDecreaseRotationYCommand { get; }

        public ICommand OnIncreaseRotationYCommand { get; }

        public bool IsDefinedRotationY => GetIsPropertyValueDefined(body3d => body3d.RotationY);

        private void OnDecreaseRotationY()
        {
            // Same pattern as the X axis: each object's own RotationStep is applied, then
            // normalized in SetRotationY.
            SetRotationY(GetDataObjectsValuesUnchecked(b => b.RotationY - b.RotationStep));
        }

        private void OnIncreaseRotationY()
        {
            SetRotationY(GetDataObjectsValuesUnchecked(b => b.RotationY + b.RotationStep));
        }

        private void SetRotationY(Queue<double> values)
        {
            UpdateWithStrategy(body3d => body3d.RotationY = GetNormalizedAngle(values.Dequeue()), nameof(Pcb3DBodyDataObject.RotationY));
            RaisePropertyChanged(nameof(RotationYString));

            RaisePropertyChanged(nameof(IsDefinedRotationY));
        }

        public string RotationZString
        {
            get => GetFromFirstObjectChecked(f => (string)doubleConverter.Convert(f.RotationZ, null));
            set
            {
                var values = GetDoubleNumericValue(value, GetDataObjectsValuesUnchecked(b => b.RotationZ));
                SetRotationZ(values);
            }
        }

        public ICommand OnDecreaseRotationZCommand { get; }

        public ICommand OnIncreaseRotationZCommand { get; }

        public bool IsDefinedRotationZ => GetIsPropertyValueDefined(body3d => body3d.RotationZ);

        private void OnDecreaseRotationZ()
        {
            // Z mirrors X: each object's RotationStep is subtracted and the result normalized, so
            // 0 minus 90 gives 270.
            SetRotationZ(GetDataObjectsValuesUnchecked(b => b.RotationZ - b.RotationStep));
        }

        private void OnIncreaseRotationZ()
        {
            SetRotationZ(GetDataObjectsValuesUnchecked(b => b.RotationZ + b.RotationStep));
        }

        private void SetRotationZ(Queue<double> values)
        {
            UpdateWithStrategy(body3d => body3d.RotationZ = GetNormalizedAngle(values.Dequeue()), nameof(Pcb3DBodyDataObject.RotationZ));
            RaisePropertyChanged(nameof(RotationZString));

            RaisePropertyChanged(nameof(IsDefinedRotationZ));
        }

        public string ModelStandoffHeightString
        {
            get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.ModelStandoffHeight), MeasurementSystem);
            set
            {
                // Typed standoff heights go through the length converter and are written unchanged
                // by SetModelStandoffHeight.
                var valuesNum = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight));
                SetModelStandoffHeight(valuesNum);
            }
        }

        /// <summary>
        /// A new value is built on each read from the current MeasurementSystem: metric steps by
        /// 393701 internal units (1 mm), otherwise by 10000 (1 mil).
        /// </summary>
        private SmartNumericValue<int> StandoffHeightIncrement => new SmartNumericValue<int>(MeasurementSystem == MeasurementSystem.Metric
            ? OneMMInInternalUnits
            : OneMilInInternalUnits);

        public ICommand OnDecreaseModelStandoffHeightCommand { get; }

        public ICommand OnIncreaseModelStandoffHeightCommand { get; }

        public bool IsDefinedModelStandoffHeight => GetIsPropertyValueDefined(body3d => body3d.ModelStandoffHeight);

        private void OnDecreaseModelStandoffHeight()
        {
            // The increment is cast back to int and subtracted from each object's own height; in
            // imperial units a height of 200000 becomes 190000.
            SetModelStandoffHeight(GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight - (int)StandoffHeightIncrement));
        }

        private void OnIncreaseModelStandoffHeight()
        {
            // In metric units a height of 0 becomes 393701.
            SetModelStandoffHeight(GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight + (int)StandoffHeightIncrement));
        }

        private void SetModelStandoffHeight(Queue<int> values)
        {
            // Unlike the rotations, no normalization is applied here; the dequeued value is stored
            // as it is.
            UpdateWithStrategy(body3d => body3d.ModelStandoffHeight = values.Dequeue(), nameof(Pcb3DBodyDataObject.ModelStandoffHeight));
            RaisePropertyChanged(nameof(ModelStandoffHeightString));

            RaisePropertyChanged(nameof(IsDefinedModelStandoffHeight));
        }
    }
}
