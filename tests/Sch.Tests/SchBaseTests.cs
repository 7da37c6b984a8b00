/*
 * Tests for the base layer: the formula evaluator, the message bus, the global settings provider,
 * the two synchronization contexts and the natural-order comparer. Formula tests add named values,
 * where a leading '=' marks a formula, then read the evaluated text back by name.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DXP;
using Interop;
using Melnotro.Sch.Base.MessageBus;
using Melnotro.Sch.Base.MessageBus.Messages;
using Melnotro.Sch.Base.Settings;
using Melnotro.Sch.Base.Utils;
using RT_ClientServerInterface;
using Rt_Schematic;
using Xunit;
using Evaluator = Melnotro.Sch.Base.Utils.FormulaEvaluator.FormulaEvaluator;

namespace Sch.Tests
{
    public class SchBaseTests
    {
        [Fact]
        public void FormulasReferToOtherParametersAndComputeThroughDataTable()
        {
            var evaluator = new Evaluator(false);
            evaluator.Add("Width", "3");
            evaluator.Add("Area", "=Width*4");
            evaluator.Add("Label", "='R' + Area + Length('abc')");

            // Width is a literal and comes back as written. Area becomes 3*4 = 12, and Label joins
            // 'R', the 12 of Area and the 3 that Length('abc') returns into R123.
            var result = evaluator.Evaluate();

            Assert.Equal("12", result["Area"]);
            Assert.Equal("R123", result["Label"]);
            Assert.Equal("3", result["Width"]);
        }

        [Fact]
        public void LiteralsKeepTheirApostrophesAndDecimalsBelowOneStayNumbers()
        {
            var evaluator = new Evaluator(false);
            evaluator.Add("Half", "0.5");
            // 0.5 is read as a number, so Half+1 gives 1.5 rather than joining text.
            evaluator.Add("More", "=Half+1");
            evaluator.Add("Quote", "='it''s!' + 'x'");

            var result = evaluator.Evaluate();

            Assert.Equal("1.5", result["More"]);
            // Inner apostrophes are kept as written, so the doubled one stays doubled.
            Assert.Equal("it''s!x", result["Quote"]);
        }

        [Fact]
        public void MalformedAndRecursiveFormulasGiveErrorOrRawText()
        {
            var evaluator = new Evaluator(false);
            evaluator.Add("Bad", "=12ab+1");
            evaluator.Add("Loop", "=Loop+1");
            evaluator.Add("Open", "=Length(1");

            // There are three failure kinds. Text that cannot be parsed gives #NAME?, a formula
            // referring to itself is returned as its raw text, and one with an unclosed bracket
            // gets no entry at all.
            var result = evaluator.Evaluate();

            Assert.Equal("#NAME?", result["Bad"]);
            Assert.Equal("=Loop+1", result["Loop"]);
            Assert.False(result.ContainsKey("Open"));
            // Calculated on its own, a bad formula comes back unchanged by default and as #NAME?
            // when the second argument is true.
            Assert.Equal("=1+", Evaluator.CalculateFormula("=1+"));
            Assert.Equal("#NAME?", Evaluator.CalculateFormula("=1+", true));
        }

        [Fact]
        public void MessageBusDeliversAndRefusesADuplicateReceiver()
        {
            string received = null;
            EventHandler<ProjectOpened> handler = (s, e) => received = e.ProjectId;
            MessageBus<ProjectOpened>.Instance.MessageReceived += handler;
            try
            {
                ProjectOpened.Trigger(this, @"C:\p\a.PrjPcb");
                Assert.Equal(@"C:\p\a.PrjPcb", received);
                // The bus refuses, with ArgumentException, a handler it already holds.
                Assert.Throws<ArgumentException>(() => MessageBus<ProjectOpened>.Instance.MessageReceived += handler);
            }
            finally
            {
                // The bus instance is shared per message type, so the handler is removed even when
                // an assert fails. This keeps it from reacting to triggers in other tests.
                MessageBus<ProjectOpened>.Instance.MessageReceived -= handler;
            }
        }

        [Fact]
        public void ArkProcessGetsFixedDefaultSettings()
        {
            var provider = new GlobalSettingsProvider(true);
            // With true, Init fills in fixed defaults: no-GUI mode, the first metric grid, alpha
            // multi-part naming and the A4 sheet size read below.
            provider.Init();

            IGlobalSettings settings = provider.GlobalSettings;
            Assert.True(settings.IsNoGUIMode());
            Assert.Equal(393701, settings.GetGrids(TUnitSystem.eMetric)[0].Size);
            Assert.Equal(MultiPartNaming.eAlpha, settings.GetMultiPartNaming());
            Assert.Equal(115000000, settings.GetSheetStyle(TSheetStyle.SST_A4).XSize);
        }

        [Fact]
        public void WithoutTheSchServerTheSettingsStayAsTheyWere()
        {
            // The client is a host object with no replies set up. With false, Init leaves the very
            // same settings instance in place, and no-GUI mode stays off.
            GlobalVars.Client = HostObject.Create<IClient>();
            var provider = new GlobalSettingsProvider(false);
            var before = provider.GlobalSettings;

            provider.Init();

            Assert.Same(before, provider.GlobalSettings);
            Assert.False(provider.GlobalSettings.IsNoGUIMode());
        }

        [Fact]
        public async Task ArkContextRunsScheduledWorkAndKnowsItsMainThread()
        {
            var ad = new AdSynchronizationContext();
            var ark = new ArkSynchronizationContext();
            // adInit starts true, so a false seen after Join proves Init ran on the worker and
            // returned false. Join also makes the worker's writes visible to this thread.
            bool adInit = true, arkInit = false, arkMain = false;
            var thread = new Thread(() =>
            {
                adInit = ad.Init();
                arkInit = ark.Init();
                arkMain = ark.IsMainThread();
            });
            thread.Start();
            thread.Join();

            Assert.False(adInit);
            Assert.True(ad.IsMainThread());
            Assert.True(arkInit && arkMain);
            // The ark context takes the thread that called Init as its main thread, so the test
            // thread is not. Work scheduled on its SyncContext still runs after that thread has
            // ended and yields 42.
            Assert.False(ark.IsMainThread());
            var task = Task.Factory.StartNew(() => 42, CancellationToken.None, TaskCreationOptions.None, ark.SyncContext);
            Assert.Equal(42, await task);
        }

        [Fact]
        public void NaturalSortOrdersNumbersByValue()
        {
            var names = new[] { "R10", "R2", "C1", "R1" };
            // Digit runs compare by numeric value, so R2 sorts before R10, while the letter prefix
            // puts C1 first.
            Array.Sort(names, new AlphaNumericComparatorFast());
            Assert.Equal(new[] { "C1", "R1", "R2", "R10" }, names);
        }
    }
}
