/*
 * Drives the simulation dashboard's repository, view models and updaters with host objects whose
 * methods are answered per test. DXP.GlobalVars.Client is set for the tests that need the client
 * and reset in finally, so it does not leak into other tests. The tests cover verification of
 * missing models, plot renumbering, result replacement, expression evaluation, signal frequency,
 * the expression editor's caret, saving settings to a profile, and the initial node list.
 */
using System.Collections.Generic;
using System.Linq;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models;
using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Results;
using BrivoMex.Common.DocumentViews.Models.Verification;
using BrivoMex.Common.DocumentViews.Repositories;
using BrivoMex.Common.DocumentViews.ViewModels.Analysis;
using BrivoMex.Common.DocumentViews.ViewModels.Verification;
using Interop;
using Rt_AdvSim;
using RT_ClientServerInterface;
using RT_Workspace;
using SCHInterfaces;
using SDFInterfaces;
using Xunit;

namespace SimDashboard.Tests
{
    public class DashboardTests
    {
        /// <summary>
        /// A placed component whose current implementation is returned only when "SIM" is asked
        /// for; for any other kind it is null.
        /// </summary>
        private static IComponent Component(string designator, IComponentImplementation simImplementation)
        {
            var component = HostObject.Create<IComponent>();
            HostObject.Answer(component, "DM_FullPhysicalDesignator", designator);
            HostObject.Answer(component, "DM_CurrentImplementation", args => (string)args[0] == "SIM" ? simImplementation : null);
            return component;
        }

        [Fact]
        public void VerificationReportsComponentsWithoutModelsAndQueuesResistorsForAutoAssign()
        {
            var document = HostObject.Create<IDocument>();
            // R1 and U1 have no simulation model and V1 has one.
            var components = new[] { Component("R1", null), Component("U1", null), Component("V1", HostObject.Create<IComponentImplementation>()) };
            HostObject.Answer(document, "DM_ComponentCount", components.Length);
            HostObject.Answer(document, "DM_Components", args => components[(int)args[0]]);
            HostObject.Answer(document.DM_Project(), "DM_DocumentFlattened", document);
            var workspace = HostObject.Create<IDXPWorkSpace>(typeof(IWorkspace));
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", document);
            HostObject.Answer(workspace, "DM_FocusedProject", HostObject.Create<IProject>());
            HostObject.Answer(workspace, "DM_FreeDocumentsProject", HostObject.Create<IProject>());
            var client = HostObject.Create<DXP.IClient>(typeof(IProcessLauncher));
            HostObject.Answer(client, "GetDXPWorkspace", workspace);
            var serverDocument = HostObject.Create<IServerDocument>(typeof(ISCH_DocumentInterface));
            HostObject.Answer(serverDocument, "GetFileName", "/designs/rc.SchDoc");
            HostObject.Answer(serverDocument, "GetIData", HostObject.Create<ISchDocument>());
            DXP.GlobalVars.Client = client;
            try
            {
                // Joined as the dashboard joins them.
                var documentReference = new DXP.ServerDocumentReference(serverDocument);
                var repository = new DataRepository(documentReference);
                var model = repository.ConstructModel();
                var verification = new VerificationViewModel(model.VerificationStep, repository);
                var updater = new SimulationModelUpdater(documentReference) { Repository = repository, SimulationModel = model, VerificationViewModel = verification };
                // The updater is subscribed before StartVerification, so the verification step is
                // filled in during that call.
                repository.OnStartVerification += (sender, e) => updater.UpdateVerificationStep(false);
                Assert.True(repository.BeforeFirstVerification());

                repository.StartVerification();

                // Only the components without a model are reported, in document order.
                Assert.Equal(new[] { "R1", "U1" }, verification.ComponentCheckWarnings.Select(x => x.Designator));
                Assert.All(verification.ComponentCheckWarnings, x => Assert.Equal(ComponentCheckType.MissingModels, x.CheckType));
                Assert.Equal(StepStatus.Done, verification.ElectricalCheckStepStatus);
                // Electrical checks pass, while the component check needs fixes because of the two
                // missing models.
                Assert.Equal(StepStatus.NeedFixes, verification.ComponentCheckStepStatus);
                Assert.True(repository.IsDataInValidState());
                Assert.True(repository.NeedToAutoAssignModels());
            }
            finally
            {
                DXP.GlobalVars.Client = null;
            }
        }

        [Fact]
        public void PlotMovesAndRemovalsRenumberTheOtherExpressions()
        {
            var model = new SimulationModel { AnalysisSetupStep = new AnalysisSetupModel() };
            var expressions = model.AnalysisSetupStep.Transient.OutputExpressions;
            // Four expressions, v(0) to v(3), on plots 0 to 3.
            for (int plot = 0; plot < 4; plot++)
            {
                expressions.Add(new OutputExpression(string.Empty, "v(" + plot + ")", string.Empty, string.Empty, plot, 0, 0));
            }
            var chart = HostObject.Create<IChart>();
            HostObject.Answer(chart, "GetProperty_Name", "Transient 1");
            var charts = HostObject.Create<IChartCollection>();
            HostObject.Answer(charts, "GetProperty_ChartById", chart);
            var sdf = HostObject.Create<IServerDocument>(typeof(ISDFDocument));
            HostObject.Answer(sdf, "GetProperty_ChartCollection", charts);
            var client = HostObject.Create<DXP.IClient>();
            // The client returns the data document only for the schematic's path with an .sdf
            // extension; any other path gets null.
            HostObject.Answer(client, "GetDocumentByPath", args => (string)args[0] == "/designs/rc.sdf" ? sdf : null);
            var schDocument = HostObject.Create<ISchDocument>();
            HostObject.Answer(schDocument, "GetState_DocumentName", "/designs/rc.SchDoc");
            var serverDocument = HostObject.Create<IServerDocument>(typeof(ISCH_DocumentInterface));
            HostObject.Answer(serverDocument, "GetIData", schDocument);
            DXP.GlobalVars.Client = client;
            try
            {
                var updater = new PostprocessorExpressionsUpdater(null, new DXP.ServerDocumentReference(serverDocument)) { SimulationModel = model };

                // Moving plot 0 to 2 turns plots [0,1,2,3] into [2,0,1,3]: the moved plot takes 2,
                // and plots 1 and 2 each drop by one.
                updater.MovePlot("c1", 0, 2);
                Assert.Equal(new[] { 2, 0, 1, 3 }, expressions.Select(x => x.Plot));

                // Plot 1 now belongs to v(2), which is removed; the plots above it drop by one,
                // giving v(0) 2→1 and v(3) 3→2.
                updater.RemovePlot("c1", 1);
                Assert.Equal(new[] { "v(0)", "v(1)", "v(3)" }, expressions.Select(x => x.ExpressionY));
                Assert.Equal(new[] { 1, 0, 2 }, expressions.Select(x => x.Plot));

                // With the chart renamed, the histogram is taken as an operating point result and
                // no expression number is assigned, so it comes back as -1.
                HostObject.Answer(chart, "GetProperty_Name", "Operating Point");
                updater.AddMeasurementHistogram("c1", true, new TExpressionData { ExpressionY = "v(0)" }, null, new BrivoMex.Common.DocumentViews.Models.Analysis.Measurements.MeasurementHistoInfo(), out int exprNum, out var resultType);
                Assert.Equal(-1, exprNum);
                Assert.Equal(SimulationResultType.OperationPoint, resultType);
            }
            finally
            {
                DXP.GlobalVars.Client = null;
            }
        }

        [Fact]
        public void NextRunReplacesOnlyTheUnlockedResultOfItsAnalysis()
        {
            var model = new SimulationModel { ResultsStep = new SimulationResultsModel() };
            var updater = new SimulationResultsUpdater(new DXP.ServerDocumentReference(HostObject.Create<IServerDocument>())) { SimulationModel = model };
            // Three runs leave Transient, ACSweep and Transient; the first Transient is then
            // locked.
            updater.AfterLaunchAnalysis(SimulationResultType.Transient);
            updater.AfterLaunchAnalysis(SimulationResultType.ACSweep);
            model.ResultsStep.Results[0].IsLocked = true;
            updater.AfterLaunchAnalysis(SimulationResultType.Transient);

            // Only the unlocked earlier Transient is dropped, so the locked one and ACSweep
            // remain.
            updater.BeforeLaunchAnalysis(SimulationResultType.Transient, false);

            Assert.Equal(new List<SimulationResultType> { SimulationResultType.Transient, SimulationResultType.ACSweep }, model.ResultsStep.Results.Select(x => x.Type).ToList());
            Assert.True(model.ResultsStep.Results[0].IsLocked);
        }

        /// <summary>
        /// With R = 1000: {R*2} gives 2000, and (2.5meg-R)/1k gives (2,500,000 − 1000)/1000 = 2499.
        /// X is unknown and 1k* is incomplete, so both fail and leave 0.
        /// </summary>
        [Theory]
        [InlineData("{R*2}", true, 2000)]
        [InlineData("(2.5meg-R)/1k", true, 2499)]
        [InlineData("{X+1}", false, 0)]
        [InlineData("1k*", false, 0)]
        public void GlobalParameterValuesAreWorkedOutFromNumbersAndOtherParameters(string text, bool known, double expected)
        {
            var values = new Dictionary<string, double> { { "R", 1000 } };

            Assert.Equal(known, AnalysisAdvancedSettingsViewModel.TryEvaluate(text, values, out double value));
            Assert.Equal(expected, value, 6);
        }

        /// <summary>
        /// 1k gives 1000 Hz; an empty frequency with a 2m period gives 1/0.002 = 500; "abc" with
        /// period 0 gives 0.
        /// </summary>
        [Theory]
        [InlineData("1k", null, 1000)]
        [InlineData("", "2m", 500)]
        [InlineData("abc", "0", 0)]
        public void SignalFrequencyComesFromTheFrequencyElseThePeriod(string frequency, string period, double expected)
        {
            var implementation = HostObject.Create<IComponentImplementation>();
            // Asking for any parameter other than Frequency returns the period value.
            HostObject.Answer(implementation, "DM_GetStringParameterValue", args => (string)args[0] == "Frequency" ? frequency : period);

            Assert.Equal(expected, ComponentHelper.GetSignalFrequency(Component("V1", implementation)), 6);
        }

        [Fact]
        public void FunctionClickedInTheExpressionDialogWrapsTheCaretInItsParentheses()
        {
            var viewModel = new AddExpressionWindowViewModel(new TExpressionData { ExpressionY = "v(out)" }, null, null, SimulationResultType.ACSweep, 1, 1, "Edit", true, false, false);

            // Starting from v(out) with the caret at 0, the function gives db()v(out) and puts the
            // caret between the parentheses at 3.
            viewModel.OnFunctionClicked("db", 0);
            // v(in) goes in at the caret, giving db(v(in))v(out), and the caret moves past it: 3 +
            // 5 = 8.
            viewModel.OnWaveClicked("v(in)", viewModel.GetCursorPos());

            Assert.Equal("db(v(in))v(out)", viewModel.GetExpressionData().ExpressionY);
            Assert.Equal(8, viewModel.GetCursorPos());
        }

        [Fact]
        public void SettingsSavedToTheActiveProfileLoadIntoAnotherDashboardAndOnlyEditsWriteTheProject()
        {
            var profile = HostObject.Create<ISimProfile>();
            // The profile starts with empty config parameters, so anything loaded later comes from
            // the save below.
            profile.SetConfigParameters(string.Empty);
            var manager = HostObject.Create<ISimProfileManager>();
            HostObject.Answer(manager, "GetProfileCount", 1);
            HostObject.Answer(manager, "GetProfile", profile);
            HostObject.Answer(manager, "GetActiveProfile", profile);
            var simServer = HostObject.Create<IServerModule>(typeof(ISimSupportServerModule));
            HostObject.Answer(simServer, "GetSimProfileManager", manager);
            var commands = new List<string>();
            var client = HostObject.Create<DXP.IClient>(typeof(IProcessLauncher));
            HostObject.Answer(client, "GetServerModuleByName", args => (string)args[0] == "SIM" ? simServer : null);
            // Every command sent to the client is recorded as text, so the test can see whether
            // SaveToProject was sent.
            HostObject.Answer(client, "SendMessage", args => { commands.Add(args[1].ToString()); return null; });
            DXP.GlobalVars.Client = client;
            try
            {
                var source = Dashboard();
                source.Item2.LoadConfig();
                source.Item1.SimulationModel.CurrentDataSource = DataSource.Document;
                source.Item1.SimulationModel.AnalysisSetupStep.Transient.OutputExpressions.Add(new OutputExpression(string.Empty, "v(out)", "Out", "V", 1, 0, 255));

                // Saving the config with true writes only the profile; SaveToProject is sent just
                // by SaveDataSource.
                source.Item2.SaveConfig(true);
                Assert.DoesNotContain("Action=SaveToProject", commands);
                source.Item2.SaveDataSource(false);
                Assert.Contains("Action=SaveToProject", commands);

                // A second dashboard with its own repository reads the same active profile, so it
                // gets the saved data source and expression.
                var target = Dashboard();
                target.Item2.LoadConfig();

                Assert.Equal(DataSource.Document, target.Item1.SimulationModel.CurrentDataSource);
                Assert.Equal("v(out)", Assert.Single(target.Item1.TransientSimulation.OutputExpressions).ExpressionY);
            }
            finally
            {
                DXP.GlobalVars.Client = null;
            }
        }

        [Fact]
        public void NodeListStartsWithGroundBeforeTheAdvancedSettingsAreSet()
        {
            var repository = new DataRepository(new DXP.ServerDocumentReference(HostObject.Create<IServerDocument>()));
            var model = repository.ConstructModel();
            var analysis = new AnalysisViewModel(model.AnalysisSetupStep, model, repository);
            var updater = new SimulationModelUpdater(null) { Repository = repository, SimulationModel = model, AnalysisViewModel = analysis };

            // Advanced settings were never set, so ground, "0", is the only node.
            updater.UpdateAnalyzesNodeList();

            Assert.Equal(new[] { "0" }, analysis.OperationPointSimulation.Nodes);
        }

        /// <summary>
        /// Builds an analysis view model and a config manager over a fresh repository; the
        /// manager's advanced settings are built from that model's analysis setup step.
        /// </summary>
        private static System.Tuple<AnalysisViewModel, SimulationDashboardConfigManager> Dashboard()
        {
            var repository = new DataRepository(new DXP.ServerDocumentReference(HostObject.Create<IServerDocument>()));
            var model = repository.ConstructModel();
            var analysis = new AnalysisViewModel(model.AnalysisSetupStep, model, repository);
            var configManager = new SimulationDashboardConfigManager(repository, null)
            {
                AnalysisViewModel = analysis,
                AdvancedSettings = repository.ConstructAnalysisSettingsModel(model.AnalysisSetupStep)
            };
            return System.Tuple.Create(analysis, configManager);
        }
    }
}
