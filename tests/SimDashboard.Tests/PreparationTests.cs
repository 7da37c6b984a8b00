/*
 * Checks that switching a simulation source off and on edits its SIM implementation and dims or
 * undims its schematic component. Parameters live in a local dictionary and dimming calls are
 * logged in a list, so the test can count every change. Two false settings in a row must add one
 * exclusion parameter and dim only once; setting true must remove it and undim.
 */
using System.Collections.Generic;
using BrivoMex.Common.DocumentViews.Models.Preparation;
using Interop;
using RT_Workspace;
using SCHInterfaces;
using Xunit;

namespace SimDashboard.Tests
{
    public class PreparationTests
    {
        [Fact]
        public void ExcludedSourceGetsTheExcludeParameterAndIsDimmedUntilIncludedAgain()
        {
            var parameters = new Dictionary<string, ISchParameter>();
            var dimmed = new List<bool>();
            var implementation = HostObject.Create<IImplementation>();
            // AddParameter's second argument is the parameter name, so the dictionary is keyed by
            // name.
            HostObject.Answer(implementation, "AddParameter", args => parameters[(string)args[1]] = HostObject.Create<ISchParameter>());
            HostObject.Answer(implementation, "GetState_ParameterByName", args => parameters.TryGetValue((string)args[0], out var p) ? p : null);
            HostObject.Answer(implementation, "RemoveParameter", args =>
            {
                // Iterates a copy, because removing entries from a dictionary while enumerating it
                // throws.
                foreach (var pair in new Dictionary<string, ISchParameter>(parameters))
                    if (pair.Value == args[0]) parameters.Remove(pair.Key);
                return null;
            });
            var schComponent = HostObject.Create<ISchComponent>();
            HostObject.Answer(schComponent, "GetState_ImplementationCurrentByModelType", args => (string)args[0] == "SIM" ? implementation : null);
            HostObject.Answer(schComponent, "SetState_Dimmed", args => { dimmed.Add((bool)args[0]); return null; });
            var dataModel = HostObject.Create<IDataModel>();
            // The out argument sits at args[1]; filling it hands the schematic component back to
            // the caller.
            HostObject.Answer(dataModel, "SupportsInterface", args => { args[1] = schComponent; return true; });
            var document = HostObject.Create<IDocument>();
            HostObject.Answer(document, "DM_DocumentIsLoaded", true);
            HostObject.Answer(document.DM_Project(), "DM_DataModel", dataModel);
            var component = HostObject.Create<IComponent>();
            HostObject.Answer(component, "DM_OwnerDocument", document);
            var source = new SimulationSource(component);

            source.Used = false;
            // Repeating the same value must not add a second parameter or dim again.
            source.Used = false;

            Assert.False(source.Used);
            Assert.Equal(new[] { "ExcludeFromSimulation" }, parameters.Keys);
            Assert.Equal(new[] { true }, dimmed);

            // Including the source again removes the parameter and logs one undim.
            source.Used = true;

            Assert.True(source.Used);
            Assert.Empty(parameters);
            Assert.Equal(new[] { true, false }, dimmed);
        }
    }
}
