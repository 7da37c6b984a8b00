/*
 * Tests the pins panel. PinMapAsString turns pin-to-pad mappings into text such as (2:B1), (10:A1,
 * A2) and back. The table test builds a component with one schematic and one PCB model choice from
 * scripted host objects, loads the panel plug-in and edits pad cells. It checks that the PCB
 * choice's map changes only when every row of the column is valid.
 */
using System;
using System.IO;
using System.Linq;
using CSharpPlugin;
using Host;
using Interop;
using Melnotro.PinsPanel.Model;
using Melnotro.PinsPanel.ViewModels;
using Rt_ComponentLibrary;
using Rt_Schematic;
using RT_PCB;
using Xunit;

namespace Components.Tests
{
    public class PinsPanelTests
    {
        [Fact]
        public void PinMapsAreEncodedNaturallyWithoutTrivialPinsAndDecodedBack()
        {
            // Pin 3 mapped to pad 3 alone is trivial and left out, and pins sort by number, so 2
            // comes before 10.
            var encoded = PinMapAsString.Encode(new[]
            {
                new PinMapping("10", new[] { "A1", "A2" }),
                new PinMapping("3", new[] { "3" }),
                new PinMapping("2", new[] { "B1" }),
            });
            Assert.Equal("(2:B1), (10:A1, A2)", encoded);

            var decoded = PinMapAsString.Decode(encoded).ToList();
            Assert.Equal(new[] { "2", "10" }, decoded.Select(m => m.Pin));
            Assert.Equal(new[] { "A1", "A2" }, decoded[1].Pads);
        }

        [Fact]
        public void MalformedItemsDropOutAndEmptyPadsAreRejected()
        {
            // (2) has no pads and (3:C1:C2) has two colons, so both drop out without an error.
            var decoded = PinMapAsString.Decode("(1:A1), (2), (3:C1:C2)").ToList();
            Assert.Equal("1", Assert.Single(decoded).Pin);
            // An empty pad list after the colon throws instead; ToList makes sure the whole
            // sequence is read.
            Assert.Throws<System.ArgumentException>(() => PinMapAsString.Decode("(4:)").ToList());
        }

        /// <summary>
        /// A PCB model choice whose required model has kind PCBLIB and whose link opens the given
        /// footprint.
        /// </summary>
        private static IModelChoice PcbChoice(IPCB_LibComponent footprint)
        {
            var link = HostObject.Create<IModelLink>();
            HostObject.Answer(link, "OpenModelObject", footprint);
            var model = HostObject.Create<IModel>();
            HostObject.Answer(model, "GetModelKind", "PCBLIB");
            var choice = HostObject.Create<IModelChoice>();
            HostObject.Answer(choice, "GetModelLink", link);
            HostObject.Answer(choice, "GetRequiredModel", model);
            return choice;
        }

        /// <summary>
        /// A schematic model choice whose symbol has one pin for each given designator.
        /// </summary>
        private static IModelChoice SchChoice(params string[] designators)
        {
            var pins = designators.Select(designator =>
            {
                var pin = HostObject.Create<ISch_Pin>();
                HostObject.Answer(pin, "GetState_Designator", designator);
                return pin;
            }).ToArray();
            var symbol = HostObject.Create<ISch_Component>();
            HostObject.Answer(symbol, "GetPins", pins);
            var link = HostObject.Create<IModelLink>();
            HostObject.Answer(link, "OpenModelObject", symbol);
            var choice = HostObject.Create<IModelChoice>();
            HostObject.Answer(choice, "GetModelLink", link);
            return choice;
        }

        [Fact]
        public void EditingAPadsCellWritesTheMapOnlyWhenTheWholeColumnIsValid()
        {
            var pads = new[] { "1", "2", "A" }.Select(name =>
            {
                var pad = HostObject.Create<IPCB_Pad>();
                HostObject.Answer(pad, "GetState_Name", name);
                return pad;
            }).ToArray();
            var footprint = HostObject.Create<IPCB_LibComponent>();
            HostObject.Answer(footprint, "GetState_Pattern", "SOT23");
            HostObject.Answer(footprint, "GetPads", pads);
            var pcb = PcbChoice(footprint);
            // The symbol has pins 10 and 2, and the SOT23 footprint has pads 1, 2 and A.
            var sch = SchChoice("10", "2");
            var component = HostObject.Create<IComponentDefinition>();
            HostObject.Answer(component, "GetItemHRID", "CMP-1");
            // GetModelChoices gives only the schematic choice when called with one argument and
            // both choices otherwise.
            HostObject.Answer(component, "GetModelChoices", args => args.Length == 1 ? new[] { sch } : new[] { sch, pcb });

            // The table of the panel the host creates through the plug-in's module.
            var table = ((PinsPanelServerModule)new PluginHost().Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "098_MelnotroPinsPanel.dll"))).ViewModel;
            table.Model = new ComponentPinMappingModel(component);
            // Rows are sorted by pin designator in numeric order, so pin 2 comes first.
            Assert.Equal(new[] { "2", "10" }, table.Items.Select(row => row.PinDesignator));
            var column = Assert.Single(table.Columns.OfType<PadsColumn>());
            // The pads column is named after the footprint pattern in brackets.
            Assert.Equal("[SOT23]", column.ValueDataSource);

            // Pad 2 already belongs to pin 2, so giving it to pin 10 makes the column invalid, and
            // the map stays empty.
            table.Items[1]["SOT23"] = "2";
            Assert.Equal("", pcb.GetMapAsString());
            Assert.Contains("Pad '2' is assigned to more than one pin.", table.Items[0].GetErrors(column));

            // Pad A clears the clash, and only the non-trivial mapping of pin 10 is written.
            table.Items[1]["SOT23"] = "A";
            Assert.Equal("(10:A)", pcb.GetMapAsString());
            Assert.Equal("A", table.Items[1]["SOT23"]);
            Assert.Empty(table.Items[0].GetErrors(column));

            // An unknown pad on pin 2 keeps the earlier map and reports the missing pad on that
            // row.
            table.Items[0]["SOT23"] = "Z";
            Assert.Equal("(10:A)", pcb.GetMapAsString());
            Assert.Equal(new[] { "There is no pad 'Z' in the model." }, table.Items[0].GetErrors(column));
        }
    }
}
