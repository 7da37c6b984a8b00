/*
 * Checks the simulation model editor. MainViewModel over a SchRepository loads a component's model
 * kind, parameters and pin map, and AcceptChanges writes them back as implementation parameters.
 * It also covers the netlist template with and without a generated model, excluded parts, and the
 * model-file lookup in ExportFunctions. The remaining tests cover pin orders from a search, the
 * generated model text and the model location label. CreateRepository backs the implementation
 * with a dictionary, so every write shows up in values and every read comes from it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Interop;
using Rt_Schematic;
using SimModel;
using SimModel.Repositories.SchRepositories;
using SimModel.ViewModels;
using Xunit;

namespace Netlist.Tests
{
    public class SimModelTests
    {
        /// <summary>A placed component with two pins a part, whose implementation keeps its values in a dictionary.</summary>
        private static SchRepository CreateRepository(Dictionary<string, string> values, string modelName = "", int partCount = 1)
        {
            var pins = new List<ISch_Pin>();
            for (int part = 1; part <= partCount; part++)
            {
                for (int i = 1; i <= 2; i++)
                {
                    var pin = HostObject.Create<ISch_Pin>();
                    HostObject.Answer(pin, "GetState_Designator", ((part - 1) * 2 + i).ToString());
                    HostObject.Answer(pin, "GetState_Name", "P" + i);
                    HostObject.Answer(pin, "GetState_OwnerPartId", part);
                    pins.Add(pin);
                }
            }
            var designator = HostObject.Create<ISch_Designator>();
            HostObject.Answer(designator, "GetState_Text", "R1");
            var component = HostObject.Create<ISch_Component>();
            HostObject.Answer(component, "GetState_SchDesignator", designator);
            HostObject.Answer(component, "GetPins", pins.ToArray());
            HostObject.Answer(component, "GetState_PartCountNoPart0", partCount);
            HostObject.Answer(component, "GetState_CurrentPartID", 1);
            var implementation = HostObject.Create<ISch_Implementation>();
            HostObject.Answer(implementation, "GetState_ModelName", modelName);
            HostObject.Answer(implementation, "GetState_ParameterNames", args => values.Keys.ToArray());
            // A name missing from the dictionary reads as null, and SetState_ParameterValue adds
            // or overwrites the entry.
            HostObject.Answer(implementation, "GetState_ParameterValue", args => values.TryGetValue((string)args[0], out var value) ? value : null);
            HostObject.Answer(implementation, "SetState_ParameterValue", args => values[(string)args[0]] = (string)args[1]);
            return new SchRepository(component, implementation);
        }

        [Fact]
        public void ResistorModelIsLoadedEditedAndSavedWithItsTemplateAndPinMap()
        {
            // Kind, SubKind and Source choose the model; a General Resistor uses the built-in
            // template.
            var values = new Dictionary<string, string> { ["Kind"] = "General", ["SubKind"] = "Resistor", ["Source"] = "Local", ["Value"] = "4k7" };
            var viewModel = new MainViewModel(CreateRepository(values), false);

            Assert.Equal("Resistor", viewModel.ModelKind);
            Assert.Equal("4k7", viewModel.ComponentParameters.Single(x => x.Name == "Value").Value);
            // Model pins read as "number (number)". By default pin 1 maps to model pin 1 and pin 2
            // to model pin 2.
            Assert.Equal(new[] { "1 (1)", "2 (2)" }, viewModel.CurrentPart.Pins.Select(x => x.ModelPin));

            viewModel.ComponentParameters.Single(x => x.Name == "Value").Value = "10k";
            // Swapping the two model pins gives the port map "(1:2)(2:1)": component pin 1 goes to
            // model pin 2, and pin 2 to model pin 1.
            viewModel.CurrentPart.Pins[0].ModelPin = "2 (2)";
            viewModel.CurrentPart.Pins[1].ModelPin = "1 (1)";
            viewModel.AcceptChanges();

            // AcceptChanges writes the netlist template, the Spice prefix and the port map along
            // with the edited value.
            Assert.Equal("@DESIGNATOR %1 %2 @VALUE", values["Netlist"]);
            Assert.Equal("R", values["Spice Prefix"]);
            Assert.Equal("(1:2)(2:1)", values["Port Map"]);
            Assert.Equal("10k", values["Value"]);
        }

        [Fact]
        public void OnlyChangedModelParametersGoIntoAGeneratedModel()
        {
            var modelFile = Path.GetTempFileName();
            // A model file with one .MODEL line for D1N4148, from which the diode's model
            // parameters IS, N and LEVEL are read.
            File.WriteAllText(modelFile, "* diodes\r\n.MODEL D1N4148 D(IS=2.52n N=1.752 LEVEL=1)\r\n");
            var values = new Dictionary<string, string> { ["Kind"] = "Diode", ["SubKind"] = "", ["Source"] = "Local", ["Model Location"] = modelFile };
            var repository = CreateRepository(values, "D1N4148");
            var viewModel = new MainViewModel(repository, false);

            Assert.Equal("Diode", viewModel.ModelKind);
            Assert.Equal(modelFile, viewModel.ModelSource);
            // Unedited, the template refers to the named model through @MODEL.
            Assert.Equal("@DESIGNATOR %1 %2 @MODEL", repository.GetNetlistTemplate(viewModel));

            // Changing IS alone makes the template define a model named after the designator,
            // holding only IS as a parameter reference. N and LEVEL are unchanged and left out.
            viewModel.ModelParameters.Single(x => x.Name == "IS").Value = "3n";

            Assert.Equal("@DESIGNATOR %1 %2 GENERATED_MODEL_@DESIGNATOR\r\n.MODEL GENERATED_MODEL_@DESIGNATOR D( IS=@IS )",
                repository.GetNetlistTemplate(viewModel));
        }

        [Fact]
        public void AnExcludedPartIsSavedAndShownAsExcluded()
        {
            var values = new Dictionary<string, string> { ["Kind"] = "General", ["SubKind"] = "Capacitor", ["Source"] = "Local" };
            var viewModel = new MainViewModel(CreateRepository(values, partCount: 2), false);

            Assert.True(viewModel.CanExcludePartFromSimulation);
            // With two parts, the current part may be excluded; saving stores its number, "1",
            // under Excluded Parts.
            viewModel.ExcludePartFromSimulation = true;
            viewModel.AcceptChanges();

            Assert.True(viewModel.ExcludePartFromSimulation);
            Assert.Equal("1", values["Excluded Parts"]);
        }

        [Fact]
        public void ModelFileIsTheGivenFileElseTheCachedOneElseNone()
        {
            var modelFile = Path.GetTempFileName();
            var kind = RT_Library.TLibIdentifierKind.eLibIdentifierKind_Any;

            // An existing file is returned as given. A missing one falls back to the cache path,
            // and with no cache path the result is empty.
            Assert.Equal(modelFile, ExportFunctions.GetModelFileLocation(false, kind, "", "", "M", modelFile, "cache.mdl", true));
            Assert.Equal("cache.mdl", ExportFunctions.GetModelFileLocation(false, kind, "", "", "M", modelFile + ".missing", "cache.mdl", true));
            Assert.Equal(string.Empty, ExportFunctions.GetModelFileLocation(false, kind, "", "", "M", modelFile + ".missing", "", true));
        }

        [Fact]
        public void PinOrderFromASearchSetsTheModelPinsAndOutOfRangeIsNotConnected()
        {
            var values = new Dictionary<string, string> { ["Kind"] = "General", ["SubKind"] = "Inductor", ["Source"] = "Local" };
            var repository = CreateRepository(values);
            var viewModel = new MainViewModel(repository, false);

            // Entry 1 selects the second model pin, "2 (2)". 5 lies beyond the two model pins, so
            // that pin is not connected.
            repository.SetPinOrderForPart(viewModel.CurrentPart, new List<int> { 1, 5 });

            Assert.Equal(new[] { "2 (2)", "Not connected" }, viewModel.CurrentPart.Pins.Select(x => x.ModelPin));
        }

        [Fact]
        public void GeneratedModelTextHasTheHeaderTheSyntaxBlockAndNumberedPins()
        {
            var values = new Dictionary<string, string> { ["Kind"] = "General", ["SubKind"] = "Resistor", ["Source"] = "Local", ["Syntax"] = "PSpice" };
            var repository = CreateRepository(values);
            var viewModel = new MainViewModel(repository, false);

            // The text starts with a comment line and the MixedSimGenerated option, wraps the
            // template in a .syntax block named by the Syntax parameter, and adds a line named
            // after designator R1 between nodes 0 and 1.
            Assert.Equal("*\r\n.options MixedSimGenerated\r\n.syntax PSpice\r\nRR_Generated_For_R1 0 1 1e12\r\n@DESIGNATOR 1 2 @VALUE\r\n.endsyntax",
                repository.GenerateModelText(viewModel));
        }

        [Fact]
        public void ModelLocationShowsTheLibraryTheCacheOrThePath()
        {
            var values = new Dictionary<string, string> { ["Kind"] = "General", ["SubKind"] = "Resistor", ["Source"] = "Local" };
            var viewModel = new MainViewModel(CreateRepository(values), false);

            // An .IntLib path shows the library file name without its extension, and a "name:\"
            // source shows the name plus .IntLib.
            viewModel.ModelSource = "/libs/Parts.IntLib";
            Assert.Equal("Parts", viewModel.ModelLocation);
            viewModel.ModelSource = "MyLib:\\Model.ckt";
            Assert.Equal("MyLib.IntLib", viewModel.ModelLocation);
            viewModel.ModelSource = "Simulation Generic Components.IntLib";
            Assert.Equal("Simulation Generic Components", viewModel.ModelLocation);
            // A source equal to the cache location makes the label read "Cached".
            viewModel.ModelCacheLocation = viewModel.ModelSource = "/cache/models.mdl";
            Assert.Equal("Cached", viewModel.ModelLocation);
        }
    }
}
