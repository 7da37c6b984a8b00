/*
 * Shows and edits an embedded board array's column count in a single-line text box. The getter
 * formats the first object's count. The setter parses an integer and throws a Contracts validation
 * exception on bad text. Otherwise it has the shared update strategy write the count to all data
 * objects, then notifies the value, its defined flag and the dependent properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardArrayColumnViewModel : InteractiveProperties.Views.NewWorkflow.PropertyViewModelBase<PcbEmbeddedBoardArrayDataObject>,
        ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;

        public BoardArrayColumnViewModel(IReadOnlyList<PcbEmbeddedBoardArrayDataObject> dataObjects,
                                         PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        public override string PropAutomationId => "ColumnCount";
        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name => Properties.Resources.EmbeddedBoardArray_ColumnCount;

        public string ValueString
        {
            // Formats with the current culture's ToString, which is the counterpart of the
            // int.TryParse call in the setter.
            get => GetFromFirstObjectChecked(boardArray => boardArray.ColCount.ToString());
            set
            {
                // int.TryParse accepts an optional sign and surrounding whitespace, so " 4 "
                // becomes 4 and "-3" becomes -3. Text such as "4.5", an empty string or a number
                // beyond the int range fails, and nothing is written.
                if (!int.TryParse(value, out int intValue))
                {
                    throw new InteractiveProperties.Contracts.ValidationException(Properties.Resources.InputValueIsInvalidError);
                }

                // The parsed count goes to every data object, although the getter shows only the
                // first object's count.
                updateStrategy.ExecuteUpdate(
                    DataObjectsUnchecked,
                    boardArray => { boardArray.ColCount = intValue; },
                    PropertyId,
                    "ColCount");
               
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(boardArray => boardArray.ColCount);

        /// <summary>
        /// Fixed at false so that the text box stays on a single line.
        /// </summary>
        public bool IsMultiline => false;
    }
}
