/*
 * Builds fake host objects for parts, pins and documents, then checks the netlist text produced
 * from them. The checks cover element lines from each part's SIM template, a transient analysis
 * line, the SPICE options line and template parameter substitution. HostObject.Answer gives a
 * stubbed member either a fixed result or a function of the call's arguments, so each stub reads
 * from local arrays and dictionaries. The RC document is rebuilt for each test, so no state is
 * shared between tests.
 */
using System.Collections.Generic;
using System.Linq;
using BrivoMex.Common.DocumentViews.Helpers;
using BrivoMex.Common.DocumentViews.Models.Config;
using Interop;
using NetlistGenerator;
using NetlistGenerator.Generators;
using RT_Workspace;
using Xunit;

namespace SimDashboard.Tests
{
    public class NetlistGeneratorTests
    {
        /// <summary>A one-part component whose SIM template and values sit on the part, its pins on the given nets.</summary>
        private static IComponent CreateComponent(string designator, string prefix, string value, string template, params string[] nets)
        {
            // The parameter stubs carry only their names; DM_CalculateParameterValue looks each
            // name up here, so the "Netlist" entry is the template the generator expands.
            var values = new Dictionary<string, string> { ["Netlist"] = template, ["Spice Prefix"] = prefix, ["Value"] = value };
            var parameters = values.Keys.Select(name =>
            {
                var parameter = HostObject.Create<IParameter>();
                HostObject.Answer(parameter, "DM_Name", name);
                return parameter;
            }).ToArray();
            // Pins are numbered from 1 in the order their nets are given, so the first net becomes
            // pin 1 and fills %1 in the template.
            var pins = nets.Select((net, i) =>
            {
                var pin = HostObject.Create<INetItem>();
                HostObject.Answer(pin, "DM_PinNumber", (i + 1).ToString());
                HostObject.Answer(pin, "DM_FlattenedNetName", net);
                return pin;
            }).ToArray();
            var implementation = HostObject.Create<IComponentImplementation>();
            // Each pin number maps to itself, so two nets give "(1:1)(2:2)" and %n in the template
            // lands on pin n's net.
            HostObject.Answer(implementation, "DM_PortMap", string.Concat(nets.Select((net, i) => $"({i + 1}:{i + 1})")));
            var part = HostObject.Create<IPart>();
            // Only the "SIM" model type returns an implementation; any other type gets null.
            HostObject.Answer(part, "DM_CurrentImplementation", args => (string)args[0] == "SIM" ? implementation : null);
            HostObject.Answer(part, "DM_ParameterCount", parameters.Length);
            HostObject.Answer(part, "DM_Parameters", args => parameters[(int)args[0]]);
            HostObject.Answer(part, "DM_CalculateParameterValue", args => values[((IParameter)args[0]).DM_Name()]);
            HostObject.Answer(part, "DM_FullPhysicalDesignator", designator);
            HostObject.Answer(part, "DM_PinCount", pins.Length);
            HostObject.Answer(part, "DM_Pins", args => pins[(int)args[0]]);
            var component = HostObject.Create<IComponent>();
            // One sub-part, so all of the component's parameters and pins come from this single
            // part.
            HostObject.Answer(component, "DM_SubPartCount", 1);
            HostObject.Answer(component, "DM_SubParts", args => part);
            return component;
        }

        private static IDocument CreateRcDocument()
        {
            // An RC circuit: a 5 V source from IN to GND, then 1k from IN to OUT, then 1u from OUT
            // to GND.
            var components = new[]
            {
                CreateComponent("V1", "V", "5", "@DESIGNATOR %1 %2 DC @VALUE", "IN", "GND"),
                CreateComponent("R1", "R", "1k", "@DESIGNATOR %1 %2 @VALUE", "IN", "OUT"),
                CreateComponent("C1", "C", "1u", "@DESIGNATOR %1 %2 @VALUE", "OUT", "GND"),
            };
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_ComponentCount", components.Length);
            HostObject.Answer(document, "DM_Components", args => components[(int)args[0]]);
            return document;
        }

        [Fact]
        public void RcCircuitWithTransientAnalysisGivesElementLinesAndTranLine()
        {
            var document = CreateRcDocument();
            // GND is passed as the ground net and comes out as node 0 in the expected lines. The
            // last argument is checked as a go-on condition, and the timed-out test passes one
            // that returns false.
            var elements = new ElementsGenerator(document, null, "GND", false, out var models, out var componentsWithModels, () => true);

            // Platform newlines are normalised to CRLF so the comparison doesn't depend on the OS.
            Assert.Equal(string.Join("\r\n", "*Schematic Netlist:", "V1 IN 0 DC 5", "R1 IN OUT 1k", "C1 OUT 0 1u"),
                elements.GeteratedText.Replace(System.Environment.NewLine, "\r\n"));
            Assert.True(elements.Success);
            // No template here names a model, so no models or components with models are reported.
            Assert.Empty(models);
            Assert.Empty(componentsWithModels);

            // Settings travel as pipe-separated Key=Value pairs, the form the config loaders read.
            var parameters = "TRAN_Analysis=True|TRAN_StartTime=0|TRAN_StopTime=5m|TRAN_StepTime=10u|TRAN_MaxStepTime=10u|TRAN_UseInitialConditions=True";
            var settings = new OutputSettings
            {
                AnalysisSetup = AnalysisModelsConstructor.CreateAnalysisSetupModel(),
                AdvancedSettings = AnalysisModelsConstructor.CreateAdvancedSettingsModel(),
                Transient = parameters.AnalysisEnabled("TRAN_Analysis"),
            };
            // Loads the transient fields into the setup model. The expected line orders them as
            // step, stop, start, then max step: 10u 5m 0 10u. UIC is added because
            // TRAN_UseInitialConditions is True.
            AnalysisConfig.SetTran(ref parameters, settings.AnalysisSetup.Transient, ParamSaveLoadType.LoadProfile);
            var analyses = new AnalysisSetupGenerator(document, settings, new List<string>(), new List<string> { "IN", "OUT" });

            Assert.Equal(string.Join("\r\n", "*Selected Circuit Analyses:", ".TRAN 10u 5m 0 10u UIC"),
                analyses.GeteratedText.Replace(System.Environment.NewLine, "\r\n"));
        }

        [Fact]
        public void TimedOutElementGenerationWritesNothingAndFails()
        {
            // The go-on condition is false from the start, so the generator must leave its text
            // empty and report failure.
            var elements = new ElementsGenerator(CreateRcDocument(), null, "GND", false, out _, out _, () => false);

            Assert.Equal(string.Empty, elements.GeteratedText);
            Assert.False(elements.Success);
        }

        /// <summary>
        /// The first row keeps every option at its default and expects no line at all. The second
        /// changes RELTOL and NOOPITER and picks Gear2, which is written last as METHOD=GEAR
        /// MAXORD=2.
        /// </summary>
        [Theory]
        [InlineData("Option_Method=Trapezoidal|Option_RELTOL=0.001|Option_NOOPITER=False", "")]
        [InlineData("Option_Method=Gear2|Option_RELTOL=0.0001|Option_NOOPITER=True", ".OPTIONS RELTOL=0.0001 NOOPITER METHOD=GEAR MAXORD=2")]
        public void OnlyOptionsOffTheirDefaultsAndAGearMethodAreWritten(string parameters, string expected)
        {
            var settings = AnalysisModelsConstructor.CreateAdvancedSettingsModel();
            SpiceOptionsConfig.SetOptions(ref parameters, settings, ParamSaveLoadType.LoadProfile);

            Assert.Equal(expected, new SpiceOptionsGenerator(settings.SpiceOptions, settings.IntegrationMethod).GeteratedText);
        }

        /// <summary>
        /// ?X|...| writes the enclosed text when X has a value. ?X/a//b/ picks b here, because
        /// MODEL holds no text. #X|...| with an unknown X drops the clause and all that follows it,
        /// so only the space before it remains. @"..." names a parameter that contains spaces. Pin
        /// placeholders are left for later.
        /// </summary>
        [Theory]
        [InlineData("@DESIGNATOR %1 %2 @VALUE ?IC|IC=@IC|", "R1 %1 %2 10k IC=2")]
        [InlineData("@DESIGNATOR %1 %2 ?MODEL/@MODEL//@VALUE/", "R1 %1 %2 10k")]
        [InlineData("@DESIGNATOR %1 %2 @VALUE #TC|TC=@TC| trailing", "R1 %1 %2 10k ")]
        [InlineData("@DESIGNATOR %1 %2 @\"R (25C)\"", "R1 %1 %2 9k8")]
        public void TemplateParametersAreReplacedWithConditionsResolved(string template, string expected)
        {
            // The key "designator" is lower case yet fills @DESIGNATOR, so the expected lines
            // require case-insensitive lookup.
            var values = new Dictionary<string, string> { ["designator"] = "R1", ["VALUE"] = "10k", ["IC"] = "2", ["MODEL"] = "", ["R (25C)"] = "9k8" };

            Assert.Equal(expected, ExportFunctions.ReplaceTemplateParameters(template, values));
        }
    }
}
