/*
 * Tests the symbol wizard against host objects: the plug-in's command state and run path, placing
 * a symbol into a library through the schematic server, placing without a server, and how layout
 * styles assign sides and positions to pins. Placing reads the static SCH.GlobalVars.SchServer.
 * The one test that sets it clears it in finally, so the other tests see none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using Host;
using Interop;
using RT_ClientServerInterface;
using Rt_Schematic;
using SchLibGenerationTool.Model;
using SchLibGenerationTool.ViewModel;
using Xunit;

namespace SchLib.Tests
{
    public class SymbolWizardTests
    {
        /// <summary>
        /// Records the value the wizard closes with. Null means Close was never called.
        /// </summary>
        class Closable : IClosable
        {
            public bool? Result;
            public void Close(bool result) => Result = result;
        }

        /// <summary>
        /// A document view whose owner document reports the given kind, such as "SchLib" or "PCB".
        /// </summary>
        static IServerDocumentView View(string kind)
        {
            var document = HostObject.Create<IServerDocument>();
            HostObject.Answer(document, "GetKind", kind);
            var view = HostObject.Create<IServerDocumentView>();
            HostObject.Answer(view, "GetOwnerDocument", document);
            return view;
        }

        [Fact]
        public void TheWizardCommandShowsOnlyForASchematicLibraryAndRefusesAnyOtherDocument()
        {
            var host = new PluginHost();
            // The plug-in is loaded by file name from the test output folder.
            host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SchLibGenerationTool.dll"));
            var launcher = host.Modules.Single(m => m.ModuleName == "SchLibGenerationTool").CommandLauncher;
            // visible starts false, so the first check shows the command turning it on.
            bool enabled = true, isChecked = false, visible = false;

            launcher.GetCommandState(new StringBuilder("ShowSymbolWizard"), new StringBuilder(), View("SchLib"), ref enabled, ref isChecked, ref visible, new StringBuilder(), new StringBuilder());
            Assert.True(visible);
            launcher.GetCommandState(new StringBuilder("ShowSymbolWizard"), new StringBuilder(), View("PCB"), ref enabled, ref isChecked, ref visible, new StringBuilder(), new StringBuilder());
            Assert.False(visible);

            var started = new List<string>();
            // Any server the wizard asks to start is recorded. For a PCB view the run returns an
            // empty string and starts none.
            HostObject.Answer(host.Client, "StartServer", args => { started.Add((string)args[0]); return true; });
            Assert.Equal("", host.Run("SchLibGenerationTool:ShowSymbolWizard", View("PCB")));
            Assert.Empty(started);
        }

        [Fact]
        public void PlacingWritesTheLaidOutPinsIntoTheNamedLibraryAndClosesTheWizard()
        {
            var created = new List<object>();
            var designators = new List<string>();
            var server = HostObject.Create<ISch_ServerInterface>();
            // The factory answers pin requests with hosts that record the designators set on them,
            // and any other id with a rectangle or a component. Everything made is kept in
            // creation order.
            HostObject.Answer(server, "SchObjectFactory", args =>
            {
                var id = (TObjectId)args[0];
                if (id == TObjectId.eSchPin)
                {
                    var pin = HostObject.Create<ISch_Pin>();
                    HostObject.Answer(pin, "SetState_Designator", a => { designators.Add((string)a[0]); return null; });
                    created.Add(pin);
                    return pin;
                }

                object made = id == TObjectId.eSchRectangle ? HostObject.Create<ISch_Rectangle>()
                    : (object)HostObject.Create<ISch_Component>();
                created.Add(made);
                return made;
            });
            var library = HostObject.Create<ISch_Document>();
            // Any path opens this same library, and the path it is saved under is captured.
            HostObject.Answer(server, "LoadSchDocumentByPath", library);
            string savedAs = null;
            HostObject.Answer(server, "SaveSchDocument", args => { savedAs = (string)args[1]; return true; });
            var pins = new List<ISch_Pin>();
            SCH.GlobalVars.SchServer = server;
            try
            {
                // The library name and a count of 4 pins. The saved path must match the name.
                var wizard = new SymbolWizardViewModel("new.SchLib", 4);
                var closable = new Closable();
                ((ISupportServices)wizard).ServiceContainer.RegisterService(closable);
                var component = (ISch_Component)null;
                // The component the wizard adds to the library is captured.
                HostObject.Answer(library, "AddSchObject", args => { component = (ISch_Component)args[0]; return null; });

                wizard.PlaceCommand.Execute(null);

                Assert.True(closable.Result);
                Assert.Equal("new.SchLib", savedAs);
                Assert.NotNull(component);
                pins = created.OfType<ISch_Pin>().ToList();
            }
            finally
            {
                SCH.GlobalVars.SchServer = null;
            }

            // Dual in-line: 1 and 2 down the left, 3 and 4 back up the right of a 4 x 3 pitch body.
            Assert.Equal(new[] { "1", "2", "3", "4" }, designators);
            // Coordinates are layout values times 10000. Pin 1 is at (-300, -100) on the left, pin
            // 4 is at (700, -100) on the right, and pin 3 is one step lower, at -200.
            Assert.Equal(-300 * 10000, pins[0].GetState_Location().X);
            Assert.Equal(-100 * 10000, pins[0].GetState_Location().Y);
            Assert.Equal((400 + 300) * 10000, pins[3].GetState_Location().X);
            Assert.Equal(-100 * 10000, pins[3].GetState_Location().Y);
            Assert.Equal(-200 * 10000, pins[2].GetState_Location().Y);
        }

        [Fact]
        public void WithoutAnOpenLibraryNothingIsPlacedAndTheWizardStaysOpen()
        {
            // No server is set, so placing finds no library. Close is never called and the eight
            // starting pins remain.
            var wizard = new SymbolWizardViewModel(true);
            var closable = new Closable();
            ((ISupportServices)wizard).ServiceContainer.RegisterService(closable);

            wizard.PlaceCommand.Execute(null);

            Assert.Null(closable.Result);
            Assert.Equal(8, wizard.Pins.Count);
        }

        [Fact]
        public void LayoutStylesPlacePinsRoundTheBodyAndManualKeepsTheUsersSides()
        {
            var wizard = new SymbolWizardViewModel(false) { PinCount = 8 };

            // With QuadSide and 8 pins there are two pins on each side, in the order left, bottom,
            // right, top. Positions count up on the left and bottom sides and down on the right
            // and top.
            wizard.LayoutStyle = PinLayoutStyles.QuadSide;
            Assert.Equal(new[] { PinSide.Left, PinSide.Left, PinSide.Bottom, PinSide.Bottom, PinSide.Right, PinSide.Right, PinSide.Top, PinSide.Top }, wizard.Pins.Select(p => p.Side).ToArray());
            Assert.Equal(new[] { 0, 1, 0, 1, 1, 0, 1, 0 }, wizard.Pins.Select(p => p.Position).ToArray());

            // ZigZag alternates left and right, moving one position further after each pair.
            wizard.LayoutStyle = PinLayoutStyles.ConnectorZigZag;
            Assert.Equal(new[] { PinSide.Left, PinSide.Right, PinSide.Left }, wizard.Pins.Take(3).Select(p => p.Side).ToArray());
            Assert.Equal(new[] { 0, 0, 1 }, wizard.Pins.Take(3).Select(p => p.Position).ToArray());

            // In Manual a side set by hand survives a change of pin count, and the remaining pins
            // are numbered 1 to 3.
            wizard.LayoutStyle = PinLayoutStyles.Manual;
            wizard.Pins[0].Side = PinSide.Top;
            wizard.PinCount = 3;
            Assert.Equal(PinSide.Top, wizard.Pins[0].Side);
            Assert.Equal(new[] { "1", "2", "3" }, wizard.Pins.Select(p => p.Designator).ToArray());
        }
    }
}
