/*
 * Presents the extruded 3D body settings of the selected PCB body data objects as editable text:
 * overall height, standoff height, texture file, texture center, texture size and texture
 * rotation. Getters read the value from the first data object through base helpers and format it
 * with the length converter in the current measurement system, or with the double converter for
 * rotation. Length and rotation setters parse the text against each object's current value into a
 * queue, then pass UpdateWithStrategy a lambda that dequeues the next value each time it runs, and
 * finally raise change notifications for the string and its IsDefined flag. The step commands
 * build the same kind of queue from each object's value plus or minus a step, so they share the
 * setters' update path. The texture command opens a file dialog whose filter is built from the
 * texture formats that the PCB server reports.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using RT_CommonInterfaces;
using Melnotro.Edp.Classes.Utils;
using RT_PCB;
using DialogResult = System.Windows.Forms.DialogResult;
using SmartNumericValue = Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<double>;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes
{
    /// <summary>
    /// Editor for the extruded model type; the shared converters, owner and shared data are passed
    /// through to the container base class.
    /// </summary>
    internal class ModelTypeExtrudedViewModel : ModelTypeContainerViewModel
    {
        /// <summary>
        /// Each command wraps a private handler, so the view triggers the step and file actions
        /// only through these properties.
        /// </summary>
        public ModelTypeExtrudedViewModel(Body3dModelTypesViewModel owner,
                                          SmartNumericDoubleConverter doubleConverter,
                                          LengthValueConverter lengthFormatter,
                                          PcbPropertiesSharedData propertiesSharedData)
        : base(owner, doubleConverter, lengthFormatter, propertiesSharedData)
        {
            OnDecreaseStandoffHeightCommand = new SimpleCommand(OnDecreaseStandoffHeight);
            OnIncreaseStandoffHeightCommand = new SimpleCommand(OnIncreaseStandoffHeight);
            SelectTextureFileCommand = new SimpleCommand(SelectTextureFile);
            OnDecreaseTextureRotationCommand = new SimpleCommand(OnDecreaseTextureRotation);
            OnIncreaseTextureRotationCommand = new SimpleCommand(OnIncreaseTextureRotation);
        }

        /// <summary>
        /// Returns the label resources first and then the current display values, so a search can
        /// match either a property name or what it shows.
        /// </summary>
        public override IEnumerable<string> GetSearchableStrings()
        {
            yield return Properties.Resources.Body3d_OverallHeight;
            yield return Properties.Resources.Body3d_StandoffHeight;
            yield return Properties.Resources.Body3d_Texture;
            yield return Properties.Resources.Body3d_TextureFile;
            yield return Properties.Resources.Body3d_TextureCenter;
            yield return Properties.Resources.Body3d_TextureSize;
            yield return Properties.Resources.Body3d_TextureRotation;

            yield return OverallHeightString;
            yield return StandoffHeightString;
            yield return Texture;
            yield return TextureCenterXString;
            yield return TextureCenterYString;
            yield return TextureSizeXString;
            yield return TextureSizeYString;
            yield return TextureRotationString;
        }

        public string OverallHeightString
        {
            // Reads OverallHeight from the first object and formats it from internal units into
            // the current measurement system.
            get => lengthFormatter.Convert(GetFromFirstObjectChecked<int>
                (first => first.OverallHeight),
                                             MeasurementSystem);
            set
            {
                // Parses the text relative to each object's own current height and yields one
                // value per object, in the order the helper lists them.
                var valuesNum = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked<int>(b => b.OverallHeight));
                // Each run of the lambda takes the next queued value, so this relies on
                // UpdateWithStrategy visiting objects in the same order the queue was built.
                UpdateWithStrategy(body3d => body3d.OverallHeight = valuesNum.Dequeue(), nameof(Pcb3DBodyDataObject.OverallHeight));
                // Both properties are raised because an edit can also change whether the value
                // counts as defined.
                RaisePropertyChanged(nameof(OverallHeightString));
                RaisePropertyChanged(nameof(IsDefinedOverallHeight));
            }
        }

        public bool IsDefinedOverallHeight => GetIsPropertyValueDefined<int>(body3d => body3d.OverallHeight);

        public string StandoffHeightString
        {
            get => lengthFormatter.Convert(GetFromFirstObjectChecked<int>
                (first => first.StandoffHeight),
                                           MeasurementSystem);
            set
            {
                // Sends typed values through SetStandoffHeight, the same path the step commands
                // use.
                var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked<int>(b => b.StandoffHeight));
                SetStandoffHeight(values);
            }
        }

        /// <summary>
        /// The step is one millimetre in metric and one mil otherwise, in internal units; it is
        /// rebuilt on each access, so it follows changes to the measurement system.
        /// </summary>
        private Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int> StandoffHeightIncrement => new Melnotro.Designer.InteractiveProperties.Contracts.Common.SmartNumericValue<int>(
            MeasurementSystem == MeasurementSystem.Metric ? OneMMInInternalUnits : OneMilInInternalUnits);

        public ICommand OnDecreaseStandoffHeightCommand { get; }

        public ICommand OnIncreaseStandoffHeightCommand { get; }

        public bool IsDefinedStandoffHeight => GetIsPropertyValueDefined<int>(body3d => body3d.StandoffHeight);

        /// <summary>
        /// Lowers every object's standoff by one step. For example, in metric a 5 mm standoff
        /// becomes 4 mm.
        /// </summary>
        private void OnDecreaseStandoffHeight() =>
            SetStandoffHeight(
                GetDataObjectsValuesUnchecked<int>(b => b.StandoffHeight - (int) StandoffHeightIncrement));

        private void OnIncreaseStandoffHeight() =>
            SetStandoffHeight(
                GetDataObjectsValuesUnchecked<int>(b => b.StandoffHeight + (int) StandoffHeightIncrement));

        /// <summary>
        /// Applies a queue holding one value per object and refreshes the text and the defined
        /// flag.
        /// </summary>
        private void SetStandoffHeight(Queue<int> values)
        {
            UpdateWithStrategy(body3d => body3d.StandoffHeight = values.Dequeue(), nameof(Pcb3DBodyDataObject.StandoffHeight));
            RaisePropertyChanged(nameof(StandoffHeightString));
            RaisePropertyChanged(nameof(IsDefinedStandoffHeight));
        }

        public string Texture
        {
            // The texture is a plain path string, so no unit conversion takes place.
            get => GetFromFirstObjectChecked<string>(first => first.Texture);
            set
            {
                // Unlike the numeric properties, the same string is written to every selected
                // object.
                UpdateWithStrategy(body3d => body3d.Texture = value, nameof(Pcb3DBodyDataObject.Texture));
                RaisePropertyChanged(nameof(Texture));
                RaisePropertyChanged(nameof(IsDefinedTexture));
            }
        }

        public bool IsDefinedTexture => GetIsPropertyValueDefined<string>(body3d => body3d.Texture);

        public ICommand SelectTextureFileCommand { get; }

        /// <summary>
        /// Lazily turns each reported format into a wildcard pattern by prefixing an asterisk.
        /// </summary>
        private IEnumerable<string> EnumerateFileFormats(IStrings fileFormats)
        {
            for (var i = 0; i < fileFormats.GetCount(); i++)
                yield return "*" + fileFormats.GetItem(i);
        }

        private String GetTexturesFilter()
        {
            // Each COM object is wrapped in a ComObjectReleaser using declaration, so all three
            // are released in reverse order when the method returns.
            var server = DXP.GlobalVars.Client.GetServerModuleByName("PCB") as IPCB_ServerInterface;
            using var serverReleaser = new ComObjectReleaser(server);
            var capsFactory = server.GetCapabilitiesFactory();
            using var binderReleaser = new ComObjectReleaser(capsFactory);
            var supportedTextureFileFormats = capsFactory.GetSupportedTextureFileFormats();
            using var releaser = new ComObjectReleaser(supportedTextureFileFormats);

            // The sequence is lazy and is enumerated twice below; both joins run while the COM
            // list is still alive, before the releasers are disposed.
            var fileFormats = EnumerateFileFormats(supportedTextureFileFormats);

            // Builds a file dialog filter made of description and pattern pairs separated by bars:
            // the supported formats joined by semicolons, then an entry that matches all files.
            return $"Image files ({string.Join(", ", fileFormats)})|{string.Join(";", fileFormats)}|All files (*.*)|*.*";
        }

        private void SelectTextureFile()
        {
            // The dialog starts at the current texture path, and RestoreDirectory puts the working
            // directory back after the dialog closes.
            var dialog = new OpenFileDialog
            {
                FileName = Texture,
                Filter = GetTexturesFilter(),
                RestoreDirectory = true
            };

            // Only OK assigns the result, and the assignment goes through the Texture setter so
            // the update and notifications run.
            if (dialog.ShowDialog() == DialogResult.OK)
                Texture = dialog.FileName;
        }

        public string TextureCenterXString
        {
            get => lengthFormatter.Convert(GetFromFirstObjectChecked<int>
                (first => first.TextureCenterX),
                                           MeasurementSystem);
            set
            {
                // Same pattern as the overall height: one parsed value per object, dequeued in the
                // update order.
                var valuesNum = GetLengthNumericValue(value,
                                                      GetDataObjectsValuesUnchecked<int>(b => b.TextureCenterX));
                UpdateWithStrategy(body3d => body3d.TextureCenterX = valuesNum.Dequeue(), nameof(Pcb3DBodyDataObject.TextureCenterX));
                RaisePropertyChanged(nameof(TextureCenterXString));
                RaisePropertyChanged(nameof(IsDefinedTextureCenterX));
            }
        }

        public bool IsDefinedTextureCenterX => GetIsPropertyValueDefined<int>(body3d => body3d.TextureCenterX);

        public string TextureCenterYString
        {
            get => lengthFormatter.Convert(GetFromFirstObjectChecked<int>
                (first => first.TextureCenterY),
                                           MeasurementSystem);
            set
            {
                var valuesNum = GetLengthNumericValue(value,
                                                      GetDataObjectsValuesUnchecked<int>(b => b.TextureCenterY));
                UpdateWithStrategy(body3d => body3d.TextureCenterY = valuesNum.Dequeue(), nameof(Pcb3DBodyDataObject.TextureCenterY));
                RaisePropertyChanged(nameof(TextureCenterYString));
                RaisePropertyChanged(nameof(IsDefinedTextureCenterY));
            }
        }

        public bool IsDefinedTextureCenterY => GetIsPropertyValueDefined<int>(body3d => body3d.TextureCenterY);

        public string TextureSizeXString
        {
            get => lengthFormatter.Convert(GetFromFirstObjectChecked<int>
                (first => first.TextureSizeX),
                                           MeasurementSystem);
            set
            {
                // Texture size follows the center properties: length text parsed per object and
                // stored in internal units.
                var valuesNum = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked<int>(b => b.TextureSizeX));
                UpdateWithStrategy(body3d => body3d.TextureSizeX = valuesNum.Dequeue(), nameof(Pcb3DBodyDataObject.TextureSizeX));
                RaisePropertyChanged(nameof(TextureSizeXString));
                RaisePropertyChanged(nameof(IsDefinedTextureSizeX));
            }
        }

        public bool IsDefinedTextureSizeX => GetIsPropertyValueDefined<int>(body3d => body3d.TextureSizeX);

        public string TextureSizeYString
        {
            get => lengthFormatter.Convert(GetFromFirstObjectChecked<int>
                (first => first.TextureSizeY),
                                           MeasurementSystem);
            set
            {
                var valueNum = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked<int>(b => b.TextureSizeY));
                UpdateWithStrategy(body3d => body3d.TextureSizeY = valueNum.Dequeue(), nameof(Pcb3DBodyDataObject.TextureSizeY));
                RaisePropertyChanged(nameof(TextureSizeYString));
                RaisePropertyChanged(nameof(IsDefinedTextureSizeY));
            }
        }

        public bool IsDefinedTextureSizeY => GetIsPropertyValueDefined<int>(body3d => body3d.TextureSizeY);

        public string TextureRotationString
        {
            // Rotation is an angle, not a length, so the double converter formats it without a
            // measurement system.
            get => GetFromFirstObjectChecked<string>(f => (string) doubleConverter.Convert((SmartNumericValue) f.TextureRotation, null));
            set
            {
                // Parses the text against each object's current rotation as doubles, one per
                // object.
                var values = GetDoubleNumericValue(value,
                    GetDataObjectsValuesUnchecked<double>(b => b.TextureRotation));
                SetTextureRotation(values);
            }
        }

        public ICommand OnDecreaseTextureRotationCommand { get; }

        public ICommand OnIncreaseTextureRotationCommand { get; }

        public bool IsDefinedTextureRotation => GetIsPropertyValueDefined<double>(body3d => body3d.TextureRotation);

        /// <summary>
        /// Each object steps by its own RotationStep, so objects with different steps move by
        /// different amounts.
        /// </summary>
        private void OnDecreaseTextureRotation() =>
            SetTextureRotation(GetDataObjectsValuesUnchecked<double>(b => b.TextureRotation - b.RotationStep));

        private void OnIncreaseTextureRotation() =>
            SetTextureRotation(GetDataObjectsValuesUnchecked<double>(b => b.TextureRotation + b.RotationStep));

        private void SetTextureRotation(Queue<double> values)
        {
            // Every value, typed or stepped, goes through GetNormalizedAngle before it is stored.
            UpdateWithStrategy(body3d => body3d.TextureRotation = GetNormalizedAngle(values.Dequeue()), nameof(Pcb3DBodyDataObject.TextureRotation));
            RaisePropertyChanged(nameof(TextureRotationString));
            RaisePropertyChanged(nameof(IsDefinedTextureRotation));
        }
    }
}
