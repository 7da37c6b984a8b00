/*
 * Checks which trace tuning patterns the accordion view model offers for each dialog mode. It also
 * checks that the rules target opens with no rule chosen when an accordion has a matched length
 * range but no matched lengths rule. Feature flags are read from the client's internal options, so
 * CreateAccordion installs a client whose ReadFeatureBoolean answers true only for the phase
 * tuning flag, and only when the test asks for it.
 */
using System.Linq;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbAccordionViewModelTests
    {
        private static PcbAccordionViewModel CreateAccordion(bool phaseTuning, string mode)
        {
            // The client is set on DXP.GlobalVars before the view model is built, because the
            // feature flag is read through it.
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            var options = HostObject.Create<RT_ClientServerInterface.IInternalOptions>();
            // Any other feature name reads false.
            HostObject.Answer(options, "ReadFeatureBoolean", a => (string)a[0] == "PCB.TraceTuning.PhaseTuning" && phaseTuning);
            HostObject.Answer(DXP.GlobalVars.Client, "GetInternalOptions", options);

            var viewModel = new PcbAccordionViewModel(HostObject.Create<ISettingsService>());
            // The dialog mode reaches the view model through the settings dictionary under the
            // Mode key.
            viewModel.SetSettings(new System.Collections.Generic.Dictionary<string, string> { ["Mode"] = mode });
            return viewModel;
        }

        /// <summary>
        /// Reads the values offered for the Mode property through GetPropertyPossibleValues.
        /// </summary>
        private static object[] ModeChoices(PcbAccordionViewModel viewModel) =>
            viewModel.GetPropertyPossibleValues(typeof(PcbAccordionViewModel).GetProperty(nameof(PcbAccordionViewModel.Mode))).ToArray();

        /// <summary>
        /// A face-filling dialog offers only the trombone; an auto-tuning one the accordion, and the
        /// sawtooth only where phase tuning is on; a plain one all three patterns.
        /// </summary>
        [Fact]
        public void TheDialogsModeDecidesWhichPatternsAreOffered()
        {
            var faceFilling = CreateAccordion(true, "FaceFilling");
            Assert.Equal(new object[] { TAccordionMode.eAccordionMode_Trombone }, ModeChoices(faceFilling));
            Assert.Equal("Face Filling", faceFilling.DataObjectTypeDisplayName);

            Assert.Equal(new object[] { TAccordionMode.eAccordionMode_Accordion }, ModeChoices(CreateAccordion(false, "AutoTraceTuning")));
            // With phase tuning on, auto tuning offers Sawtooth after Accordion; with it off, only
            // Accordion is offered.
            Assert.Equal(new object[] { TAccordionMode.eAccordionMode_Accordion, TAccordionMode.eAccordionMode_Sawtooth }, ModeChoices(CreateAccordion(true, "AutoTraceTuning")));
            // A mode that is neither face filling nor auto tuning offers all three patterns, here
            // with phase tuning off.
            Assert.Equal(3, ModeChoices(CreateAccordion(false, "Other")).Length);
        }

        /// <summary>
        /// Accordions that offer a matched-lengths rule but have none assigned open the rules target
        /// with no rule chosen.
        /// </summary>
        [Fact]
        public void TheRulesTargetOpensWithNoRuleChosenWhileNoMatchedRuleIsAssigned()
        {
            // The rule rows show their lengths with the default digits, as with no host options.
            DXP.GlobalVars.Client = null;
            var accordion = HostObject.Create<IAccordionDataObject>();
            // The accordion's settings hold no length rule.
            HostObject.Answer(accordion.Settings, "GetState_LengthRule", (object)null);
            HostObject.Answer(accordion, "EnumerateMatchedLengthRanges", new[] { HostObject.Create<IPCB_MatchedLengthRange>() });
            HostObject.Answer(accordion, "ActualMatchedLengthRule", (object)null);

            // Rules holds one matched lengths target because the accordion lists a matched length
            // range. SelectedRule stays null because ActualMatchedLengthRule answers null.
            var rules = new FromRulesViewModel(null, null, new[] { accordion }, new LengthValueConverter(), new PcbDelayValueConverter());

            Assert.IsType<MatchedLengthsRuleTargetViewModel>(Assert.Single(rules.Rules));
            Assert.Null(rules.SelectedRule);
        }
    }
}
