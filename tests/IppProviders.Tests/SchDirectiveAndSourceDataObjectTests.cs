/*
 * Follows the SCH generic, simulation generic, parameter set and voltage source data objects from
 * the factory to the host objects they change. Create points the global client at the shared SCH
 * server, loads the plug-in container and wraps a host object in an initialized data object of
 * exactly type T. HoldParameters backs a host group with a plain list of parameter doubles and
 * answers the iterator, add, remove and lookup-by-name calls the data objects make. Each test can
 * therefore read back the host parameter text after an edit. The tests answer further host calls,
 * such as models, directives, workspaces and sheets, around Create.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.ConstraintParameter;
using RT_PropertiesDataModel;
using RT_SchConstraintsManager;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace IppProviders.Tests
{
    /// <summary>
    /// The data objects under 115's generic, simulation generic, parameter set and voltage views:
    /// their view models hold WPF types, so each job is followed here from the data object the
    /// SCH provider's factory makes to the host's objects.
    /// </summary>
    public class SchDirectiveAndSourceDataObjectTests
    {
        private static T Create<T>(object host) where T : Melnotro.Designer.InteractiveProperties.DataModel.BaseDataObject
        {
            // This also clears the shared robot message list; the list it returns is not used
            // here.
            SchDataModelTests.UseSchServer();

            var container = SchDataModelTests.LoadSchPlugin();
            // IsType demands exactly T, so a factory choice of any other data object fails the
            // test.
            var dataObject = Assert.IsType<T>(container.Resolve<ISchDataObjectFactory>().CreateDataObjectFromExternalObject(host));
            dataObject.Initialize();
            return dataObject;
        }

        /// <summary>
        /// Host parameters by name and value; the group iterates them, or the implementations where
        /// those are asked for, and adds and removes parameters as the host does.
        /// </summary>
        private static List<ISch_Parameter> HoldParameters(object group, string[] nameValues, params object[] implementations)
        {
            var parameters = new List<ISch_Parameter>();
            ISch_Parameter Add(string name, string value)
            {
                // The name is a fixed answer, while the text goes through the setter so that edits
                // can be read back.
                var parameter = HostObject.Create<ISch_Parameter>(typeof(IGraphicalObject), typeof(SCHInterfaces.ISchParameter));
                HostObject.Answer(parameter, "GetState_Name", name);
                parameter.SetState_Text(value);
                parameters.Add(parameter);
                return parameter;
            }

            foreach (var nameValue in nameValues)
            {
                // The split is at the first '=', so "Rule=RULEKIND=Clearance" gives the name
                // "Rule" and the value "RULEKIND=Clearance".
                Add(nameValue.Substring(0, nameValue.IndexOf('=')), nameValue.Substring(nameValue.IndexOf('=') + 1));
            }

            // Each iterator starts from a copy of the parameters taken when it is made.
            HostObject.Answer(group, "SchIterator_Create", a =>
            {
                var iterator = HostObject.Create<ISch_Iterator>();
                IList<object> items = parameters.ToList<object>();
                var next = 0;
                // A filter whose set holds eImplementation switches the iterator to the given
                // implementations; any other filter goes back to a fresh copy of the parameters.
                HostObject.Answer(iterator, "AddFilter_ObjectSet", f => items = ((TObjectSet)f[0]).Contains(TObjectId.eImplementation) ? implementations : parameters.ToList<object>());
                // First resets the position to 0, so an iterator can be walked again from the
                // start.
                HostObject.Answer(iterator, "FirstSchObject", f => (next = 0) < items.Count ? items[next] : null);
                // The position moves on before the check, and past the end null is returned.
                HostObject.Answer(iterator, "NextSchObject", f => ++next < items.Count ? items[next] : null);
                return iterator;
            });
            // The new parameter goes back through the third argument, the out slot, and the call
            // reports true.
            HostObject.Answer(group, "Add_Parameter", a => { a[2] = Add((string)a[0], (string)a[1]); return true; });
            HostObject.Answer(group, "Remove_Parameter", a => { parameters.Remove((ISch_Parameter)a[0]); return null; });
            // Returns the first parameter with that name, or null when none has it.
            HostObject.Answer(group, "GetState_ParameterByName", a => parameters.FirstOrDefault(p => p.GetState_Name() == (string)a[0]));
            return parameters;
        }

        [Fact]
        public void AGenericComponentsParameterEditGoesToTheHostParameter()
        {
            var component = HostObject.Create<ISch_Component>();
            HostObject.Answer(component, "GetState_ObjectId", TObjectId.eSchComponent);
            HostObject.Answer(component, "IsGenericComponent", true);
            var parameters = HoldParameters(component, new[] { "Component Type=Resistor", "Value=10k" });
            var dataObject = Create<SchGenericComponentDataObject>(component);

            // The component type is read from the "Component Type" parameter.
            Assert.Equal("Resistor", dataObject.GetCurrentComponentType());
            dataObject.Parameters.Single(p => p.Name == "Value").Value = "4k7";
            // parameters[1] is the host "Value" parameter.
            Assert.Equal("4k7", parameters[1].GetState_Text());
        }

        [Fact]
        public void ASimulationGenericComponentPassesItsChangedModelValuesAndLevelToTheNetlist()
        {
            var component = HostObject.Create<ISch_Component>(typeof(ISchComponent));
            HostObject.Answer(component, "GetState_ObjectId", TObjectId.eSchComponent);
            var model = HostObject.Create<ISch_Implementation>(typeof(ISch_BasicContainer));
            // The model's parameters live in this dictionary, and its setter below writes into it,
            // adding any key not yet there.
            var values = new Dictionary<string, string> { ["Netlist"] = "@DESIGNATOR %1 %2 %3 @MODEL", ["Kind"] = "BJT", ["BF"] = "100", ["IS"] = "1f" };
            HostObject.Answer(model, "GetState_ModelType", "SIM");
            HostObject.Answer(model, "GetState_ParameterNames", a => values.Keys.ToArray());
            HostObject.Answer(model, "GetState_ParameterValue", a => values.TryGetValue((string)a[0], out var v) ? v : null);
            HostObject.Answer(model, "SetState_ParameterValue", a => values[(string)a[0]] = (string)a[1]);
            // The model is passed as the implementation the iterator returns for implementation
            // filters; BF matches the model's 100, but IS is 2f against the model's 1f.
            HoldParameters(component, new[] { "SimulationGenericComponent=True", "BF=100", "IS=2f", "Value=Q1" }, model);
            var dataObject = Create<SchSimulationGenericComponentDataObject>(component);

            // So only IS counts as changed; SimulationGenericComponent and Value are not model
            // parameters.
            Assert.Equal(new[] { "IS" }, dataObject.GetModifiedParameters());
            dataObject.UpdateComponentNetlistTemplate();
            // Run twice, the netlist still gains " IS=@IS" only once.
            dataObject.UpdateComponentNetlistTemplate();
            Assert.Equal("@DESIGNATOR %1 %2 %3 @MODEL IS=@IS", values["Netlist"]);
            dataObject.Level = ComponentLevel.ComponentLevel3;
            // Setting level 3 writes LEVEL=3 to the model, a key it did not have before.
            Assert.Equal("3", values["LEVEL"]);
            // LEVEL=3 is placed before the IS=@IS entry already in the template.
            Assert.Equal("@DESIGNATOR %1 %2 %3 @MODEL LEVEL=3 IS=@IS", values["Netlist"]);
        }

        [Fact]
        public void AParameterSetKeepsItsRulesAndClassesApartAndEditsTheDirectivesConstraintRules()
        {
            var set = HostObject.Create<ISch_ParameterSet>(typeof(IGraphicalObject));
            HostObject.Answer(set, "GetState_ObjectId", TObjectId.eParameterSet);
            // All four are held on the set itself; the data object sorts them into rules, classes
            // and plain parameters.
            var parameters = HoldParameters(set, new[] { "Rule=RULEKIND=Clearance", "ClassName=Power", "Voltage=5V", "DifferentialPair=True" });
            var rule = HostObject.Create<ISchConstraint>();
            HostObject.Answer(rule, "GetUniqueId", "R1");
            HostObject.Answer(rule, "GetName", "Clearance_1");
            // The kind is passed as the int value of the rule kind.
            HostObject.Answer(rule, "GetKind", (int)RT_PCB.TRuleKind.eRule_Clearance);
            HostObject.Answer(rule, "GetDescription", "InNet('VCC')");
            HostObject.Answer(rule, "GetAttributes", "Gap=10mil");
            var stored = new List<object[]>();
            var directive = HostObject.Create<IDirectiveProperties>();
            HostObject.Answer(directive, "GetConstraintRulesCount", 1);
            HostObject.Answer(directive, "GetConstraintRule", rule);
            HostObject.Answer(directive, "GetParameterSet", set);
            // Each call's arguments are kept so the written values can be checked.
            HostObject.Answer(directive, "AddOrUpdateConstraintRule", a => { stored.Add(a); return rule; });
            var sheet = HostObject.Create<ISch_Document>();
            HostObject.Answer(sheet, "GetState_DocumentName", "Power.SchDoc");
            HostObject.Answer(sheet, "GetState_Unit", TUnit.eMil);
            HostObject.Answer(set, "GetState_OwnerSchDocument", sheet);
            HostObject.Answer(set, "GetState_Handle", "D1");
            var project = HostObject.Create<RT_Workspace.IProject>();
            var document = HostObject.Create<RT_Workspace.IDocument>();
            HostObject.Answer(document, "DM_Project", project);
            HostObject.Answer(document, "DM_GetDirectiveProperties", a => (string)a[0] == "D1" ? directive : null);
            var workspace = HostObject.Create<RT_Workspace.IWorkspace>();
            HostObject.Answer(workspace, "DM_FreeDocumentsProject", project);
            // The directive is found through the set's sheet name, then the workspace document at
            // that path, then the set's handle "D1"; any other path or handle gives null.
            HostObject.Answer(workspace, "DM_GetDocumentFromPath", a => (string)a[0] == "Power.SchDoc" ? document : null);
            var dataObject = Create<SchParameterSetDataObject>(set);
            // Answered on the shared SCH client, which later tests in the run also use.
            HostObject.Answer(DXP.GlobalVars.Client, "GetDXPWorkspace", workspace);

            // Rule and ClassName are left out of the plain parameters.
            Assert.Equal(new[] { "Voltage", "DifferentialPair" }, dataObject.Parameters.Select(p => p.Name));
            Assert.Equal(new[] { "Rule" }, dataObject.Rules.Select(p => p.Name));
            Assert.True(dataObject.IsDifferentialPair);
            dataObject.AddParameter("CompClassName", string.Empty);
            // An added CompClassName joins the classes after ClassName.
            Assert.Equal(new[] { "ClassName", "CompClassName" }, dataObject.Classes.Select(p => p.Name));
            dataObject.Classes.Single(p => p.Name == "ClassName").Value = "Analog";
            // parameters[1] is the host ClassName parameter.
            Assert.Equal("Analog", parameters[1].GetState_Text());

            var ruleWrapper = Assert.IsType<ConstraintRuleWrapper>(dataObject.ConstraintNetProperties.Single());
            Assert.NotNull(dataObject.AddOrUpdateConstraintRule(ruleWrapper));
            // The rule's id, kind, name, description and attributes are written in that order in
            // one call.
            Assert.Equal(new object[] { "R1", (int)RT_PCB.TRuleKind.eRule_Clearance, "Clearance_1", "InNet('VCC')", "Gap=10mil" }, stored.Single());
            Assert.Null(dataObject.AddOrUpdateConstraintRule(null));
            // A null wrapper returns null and writes nothing, so the store still holds only one
            // call.
            Assert.Single(stored);
        }

        [Fact]
        public void AVoltageSourcesStimulusValueIsCheckedAndATakenNameBringsThatStimulus()
        {
            ISch_Voltage Source(string signalName, string type, string frequency, out List<ISch_Parameter> values)
            {
                // Each source gets a SIM implementation whose parameters are held by
                // HoldParameters, and values comes back as that model's list.
                var source = HostObject.Create<ISch_Voltage>(typeof(ISch_Component), typeof(ISchComponent), typeof(IGraphicalObject));
                HostObject.Answer(source, "GetState_ObjectId", TObjectId.eVoltage);
                HostObject.Answer(source, "GetState_IsVoltageComponent", true);
                source.SetState_SignalName(signalName);
                source.SetState_SignalType(type);
                var model = HostObject.Create<IImplementation>(typeof(ISch_ParametrizedGroup));
                // values[2] is Amplitude and values[3] is Frequency, as the asserts below use
                // them.
                values = HoldParameters(model, new[] { "Kind=Voltage Source", "DC Magnitude=0", "Amplitude=1", "Frequency=" + frequency });
                HostObject.Answer(source, "GetState_ImplementationCurrentByModelType", a => (string)a[0] == "SIM" ? model : null);
                return source;
            }

            var clock = Source("CLK", "Pulse", "10k", out _);
            var edited = Source(string.Empty, "Sinusoidal", "1k", out var values);
            var sheet = HostObject.Create<ISch_Document>(typeof(ISchDocument));
            var sources = HostObject.Create<RT_SafeInterfaceList.ISafeInterfaceList>();
            HostObject.Answer(sources, "GetCount_ISafeInterfaceList", 2);
            // The sheet's voltage list answers the clock at index 0 and the edited source at any
            // other index.
            HostObject.Answer(sources, "Get_ISafeInterfaceList", a => (int)a[0] == 0 ? clock : edited);
            HostObject.Answer(sheet, "GetAllObjectsOfKind", sources);
            HostObject.Answer(clock, "GetState_OwnerSchDocument", sheet);
            HostObject.Answer(edited, "GetState_OwnerSchDocument", sheet);
            var dataObject = Create<SchVoltageDataObject>(edited);

            // Kind is shown in neither group: DC Magnitude is a source value, while Amplitude and
            // Frequency are stimulus values.
            Assert.Equal(new[] { "DC Magnitude" }, dataObject.Source.Select(p => p.Name));
            Assert.Equal(new[] { "Amplitude", "Frequency" }, dataObject.Stimulus.Select(p => p.Name));
            Assert.True(dataObject.ValidateParameter("Amplitude", "2.5V", out _));
            Assert.False(dataObject.ValidateParameter("Amplitude", "two", out var error));
            // The error message names the rejected text.
            Assert.Contains("two", error);
            dataObject.Stimulus.Single(p => p.Name == "Amplitude").Value = "2.5V";
            Assert.Equal("2.5V", values[2].GetState_Text());

            // An empty signal name reads as "None".
            Assert.Equal("None", dataObject.Name);
            dataObject.SaveName("Stim 1");
            // The names are None, the clock's CLK and the saved "Stim 1".
            Assert.Equal(new[] { "None", "CLK", "Stim 1" }, dataObject.AvailableNames);
            dataObject.Name = "CLK";
            // OnNameChanged is called after setting Name, and it copies the named stimulus: the
            // clock's Pulse type and its 10k frequency.
            dataObject.OnNameChanged();
            Assert.Equal("Pulse", edited.GetState_SignalType());
            Assert.Equal("10k", values[3].GetState_Text());
            // Taking an existing name adds no new entry.
            Assert.Equal(new[] { "None", "CLK", "Stim 1" }, dataObject.AvailableNames);

            dataObject.DeleteName("CLK");
            // Deleting a name clears it on the source that has it, and the edited source falls
            // back to "None".
            Assert.Equal(string.Empty, clock.GetState_SignalName());
            Assert.Equal("None", dataObject.Name);
        }
    }
}
