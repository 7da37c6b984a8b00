/*
 * Lets the user edit the pattern name, description, component type, height and area of one
 * footprint in a PCB library. Each setter writes into the footprint model taken from the single
 * data object and then notifies this property and its dependents. Height and area pass as text
 * through the injected converters in the document's measurement system. Conversion failures become
 * a ValidationException. The selected type is kept in its own field and is matched again against
 * the static ComponentKinds table at construction and on each Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Models;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.LibraryFootprint;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class LibraryFootprintPropertiesViewModel : PropertyViewModelBase<PcbLibraryDataObject>
    {
        /// <summary>
        /// Table of seven component types, each pairing a workspace kind with its display name.
        /// Selection is resolved only against this table, so a model kind that is not listed gives
        /// a null SelectedComponentKind.
        /// </summary>
        public static LibFootprintComponentKindViewModel[] ComponentKinds =
        {
            new LibFootprintComponentKindViewModel(RT_Workspace.TComponentKind.eComponentKind_Standard, Resources.FootprintEditor_Type_Standard),
            new LibFootprintComponentKindViewModel(RT_Workspace.TComponentKind.eComponentKind_Mechanical, Resources.FootprintEditor_Type_Mechanical),
            new LibFootprintComponentKindViewModel(RT_Workspace.TComponentKind.eComponentKind_Graphical, Resources.FootprintEditor_Type_Graphical),
            new LibFootprintComponentKindViewModel( RT_Workspace.TComponentKind.eComponentKind_NetTie_BOM, Resources.FootprintEditor_Type_NetTie_BOM),
            new LibFootprintComponentKindViewModel(RT_Workspace.TComponentKind.eComponentKind_NetTie_NoBOM, Resources.FootprintEditor_Type_NetTie_NoBOM),
            new LibFootprintComponentKindViewModel(RT_Workspace.TComponentKind.eComponentKind_Standard_NoBOM, Resources.FootprintEditor_Type_Standard_NoBom),
            new LibFootprintComponentKindViewModel(RT_Workspace.TComponentKind.eComponentKind_Standard_Jumper, Resources.FootprintEditor_Type_Standard_Jumper)
        };

        private readonly LengthValueConverter lengthFormatter;
        private readonly AreaValueConverter areaFormatter;

        /// <summary>
        /// Taken from the single data object at construction and set to null by ReleaseDataObjects,
        /// after which Pattern returns null.
        /// </summary>
        private LibraryFootprintDataModel footprintDataModel;

        /// <summary>
        /// Holds the model's kind as an entry of ComponentKinds. The setter writes it through to
        /// the model, and the constructor and Update rebuild it from the model.
        /// </summary>
        private LibFootprintComponentKindViewModel selectedComponentKind;

        public LibraryFootprintPropertiesViewModel(IReadOnlyList<PcbLibraryDataObject> dataObjects, LengthValueConverter lengthFormatter, AreaValueConverter areaFormatter) : base(dataObjects)
        {
            // Every property reads and writes one footprint model, so an empty list or a list with
            // more than one item is rejected.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("documents cannot be multi-selected");
            }
            this.lengthFormatter = lengthFormatter;
            this.areaFormatter = areaFormatter;
            footprintDataModel = FirstObjectUnchecked.FootprintDataModel;

            SetUpSelectedComponentKind();
        }

        public override void Update()
        {
            SetUpSelectedComponentKind();
            // An empty property name tells WPF bindings that every property may have changed.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // Yields a caption and its value for each field, so a search can match either one.
            yield return Resources.Name;
            yield return Pattern;
            yield return Resources.Description;
            yield return Description;
            yield return Resources.Type;

            // Skipped when the model's kind has no entry in ComponentKinds.
            if (SelectedComponentKind != null)
            {
                yield return SelectedComponentKind.Name;
            }

            yield return Resources.Height;
            yield return HeightString;
            yield return Resources.Area;
            yield return AreaString;
        }

        public override string PropAutomationId => "LibraryFootprintProperties";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();

            footprintDataModel = null;
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Pattern
        {
            get => footprintDataModel?.Pattern;
            set
            {
                // Entering the current name again does nothing, so it cannot fail the uniqueness
                // check against itself.
                if (value == Pattern)
                {
                    return;
                }

                // The new pattern must not match a component already in the library. If it does,
                // the model is left unchanged.
                if (footprintDataModel.LibraryComponents.Contains(value))
                {
                    throw new ValidationException(Resources.ViewModel_Validation_UniqueValue);
                }

                footprintDataModel.Pattern = value;
                OnPropertyChanged();
                InvokeNotifyDependentProperties();
            }
        }

        public string Description
        {
            get => footprintDataModel.Description;
            set
            {
                footprintDataModel.Description = value;
                OnPropertyChanged();
                InvokeNotifyDependentProperties();
            }
        }

        public LibFootprintComponentKindViewModel SelectedComponentKind
        {
            get => selectedComponentKind;
            set
            {
                // A null from the binding is ignored, and both the cached selection and the
                // model's kind stay as they were.
                if (value == null)
                {
                    return;
                }

                selectedComponentKind = value;
                footprintDataModel.ComponentKind = value.ComponentKind;

                OnPropertyChanged();
                InvokeNotifyDependentProperties();
            }
        }

        public string HeightString
        {
            get
            {
                if (!DataObjectsValid)
                {
                    return null;
                }

                return (string)lengthFormatter.Convert(footprintDataModel.Height, FirstObjectUnchecked.MeasurementSystem);
            }
            set
            {
                // Parses the text in the document's measurement system, also passing the current
                // height. On failure, the converter's message becomes the validation error and the
                // height is not changed.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, footprintDataModel.Height, out int result, out string resultText))
                {
                    throw new ValidationException(resultText);
                }

                footprintDataModel.Height = result;
                OnPropertyChanged();
                InvokeNotifyDependentProperties();
            }
        }

        public string AreaString
        {
            get
            {
                if (!DataObjectsValid)
                {
                    return null;
                }

                // An area of exactly zero is shown as N/A instead of a formatted zero.
                if (footprintDataModel.Area == 0d)
                {
                    return "N/A";
                }

                return (string)areaFormatter.Convert(footprintDataModel.Area, FirstObjectUnchecked.MeasurementSystem);
            }
            set
            {
                // Unlike height, area is parsed without the current value. The result is a numeric
                // wrapper that is cast to double before it is stored.
                if (!areaFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, out SmartNumericValue<double> result, out string resultText))
                {
                    throw new ValidationException(resultText);
                }

                footprintDataModel.Area = (double)result;
                OnPropertyChanged();
                InvokeNotifyDependentProperties();
            }
        }

        private void SetUpSelectedComponentKind()
        {
            // Guards the call from Update after ReleaseDataObjects has cleared the model.
            if (footprintDataModel == null)
            {
                return;
            }

            selectedComponentKind = ComponentKinds.FirstOrDefault(k => k.ComponentKind == footprintDataModel.ComponentKind);
        }
    }
}
