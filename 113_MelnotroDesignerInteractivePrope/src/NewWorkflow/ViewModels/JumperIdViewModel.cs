/*
 * Edits a pad's jumper id as a whole number from 0 to 1000 in steps of 1, building on a numeric
 * up-down base that calls the value hooks here. The shown value comes from the first checked pad.
 * A new value is written to every selected pad through the shared update strategy, unless all of
 * them already hold it. Editing is blocked while primitives are locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class JumperIdViewModel : SimpleNumericUpDownPropertyViewModel<PcbPadDataObject>
    {
        private static readonly decimal MaximumJumperId = 1000;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;

        public JumperIdViewModel(IReadOnlyList<PcbPadDataObject> dataObjects,
            PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
        }

        public override string PropAutomationId => "JumperId";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override string Name => Resources.Jumper;
        
        /// <summary>
        /// Zero decimal places and a step of 1 keep the control on integers between 0 and
        /// MaximumJumperId.
        /// </summary>
        public override int DecimalPlaces => 0;
        public override decimal Maximum => MaximumJumperId;
        public override decimal Minimum => 0;
        public override decimal Change => 1;
        public override bool ValueIsDefined => GetIsPropertyValueDefined(p => p.JumperID);
        
        protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

        protected override decimal GetValueDecimal() => GetFromFirstObjectChecked(f => f.JumperID);

        protected override void SetValueDecimal(decimal valueDecimal)
        {
            // The decimal-to-int cast truncates toward zero, so 3.7 becomes 3.
            int value = (int) valueDecimal;

            // If every pad already holds the value, the method returns before any update or
            // notification. For example, setting 5 on pads that all hold 5 does nothing.
            if (DataObjectsUnchecked.All(p => p.JumperID == (int) valueDecimal))
            {
                return;
            }

            updateStrategy.ExecuteUpdate(
                DataObjectsUnchecked,
                p => p.JumperID = value,
                PropertyId,
                nameof(PcbPadDataObject.JumperID),
                suspendModify: true);

            // ValueDecimal and ValueIsDefined are raised after the write, so a selection that was
            // mixed now shows as defined.
            OnPropertyChanged(nameof(ValueDecimal));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
}
