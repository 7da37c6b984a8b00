/*
 * Exercises the schematic provider's new-workflow view models, which are internal and so are
 * reached by reflection. Each test builds data objects through the provider's factory and creates
 * a row from the view model's full type name, the selection and shared data. It then reads and
 * sets the row's properties by name. An edit must reach every selected object, and a row whose
 * data objects are released must stop reaching them. The reuse-block test relies on SchHost.Start
 * having set the global client, so that the options object it answers is the one the command
 * reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Interop;
using InteractiveProperties.Providers.SCH.Views;
using InteractiveProperties.Providers.SCH.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace InteractiveProperties.Tests
{
    [Collection("SCH")]
    public class SchNewWorkflowTests
    {
        /// <summary>
        /// Builds one initialized rectangle data object per colour, each over its own host
        /// rectangle. With colours 0xFF and 0xFF00 the list holds two objects whose fill colours
        /// differ.
        /// </summary>
        private static List<SchRectangleDataObject> Rectangles(params uint[] colors)
        {
            var factory = SchParameterTests.Factory();
            return colors.Select(color =>
            {
                // The object id is answered as eRectangle so that the factory yields a
                // SchRectangleDataObject; any other data object type would make the cast below
                // throw.
                var rectangle = HostObject.Create<ISch_Rectangle>(typeof(IBasicContainer));
                HostObject.Answer(rectangle, "GetState_ObjectId", TObjectId.eRectangle);
                rectangle.SetState_AreaColor(color);
                var dataObject = (SchRectangleDataObject)factory.CreateDataObjectFromExternalObject(rectangle);
                dataObject.Initialize();
                return dataObject;
            }).ToList();
        }

        /// <summary>The schematic's fill row, as the new workflow makes it for the selection.</summary>
        private static IPropertyViewModelBase FillRow(IReadOnlyList<IFillDataObject> selection)
        {
            // FillViewModel is looked up by its full name in the provider assembly. If the name
            // does not match, GetType returns null and CreateInstance then throws.
            var type = typeof(SchPropertyResourceProvider).Assembly.GetType("InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels.FillViewModel");
            return (IPropertyViewModelBase)Activator.CreateInstance(type, selection, new SchPropertiesSharedData("SCH"));
        }

        /// <summary>
        /// Reads a public property by name through reflection; a wrong name makes GetProperty
        /// return null and the call throw.
        /// </summary>
        private static object Get(object row, string name) => row.GetType().GetProperty(name).GetValue(row);

        [Fact]
        public void AFillEditWritesEverySelectedRectangleAndADifferenceShowsAsUndefined()
        {
            var rectangles = Rectangles(0xFF, 0xFF00);
            var row = FillRow(rectangles);
            var changed = new List<string>();
            ((INotifyPropertyChanged)row).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // The two colours differ, so before any edit the row reports its fill colour as not
            // defined.
            Assert.False((bool)Get(row, "FillColorIsDefined"));

            // One set on the row writes the value to both rectangles and raises PropertyChanged
            // once, for FillColor only.
            row.GetType().GetProperty("FillColor").SetValue(row, 0xABCDu);

            Assert.Equal(new[] { 0xABCDu, 0xABCDu }, rectangles.Select(r => r.FillColor));
            Assert.True((bool)Get(row, "FillColorIsDefined"));
            Assert.Equal(new[] { "FillColor" }, changed);
        }

        [Fact]
        public void AReleasedRowNoLongerReachesTheObjects()
        {
            var rectangles = Rectangles(0xFF);
            var row = FillRow(rectangles);
            // After the release the set below has no object to write to: the rectangle keeps 0xFF,
            // and the row reads back 0 rather than the value just set.
            row.ReleaseDataObjects();

            row.GetType().GetProperty("FillColor").SetValue(row, 0xABCDu);

            Assert.Equal(0xFFu, rectangles[0].FillColor);
            Assert.Equal(0u, Get(row, "FillColor"));
        }

        /// <summary>
        /// A bare reuse block data object with a fixed name, which the row shows as its
        /// ValueString.
        /// </summary>
        private class ReuseBlock : Melnotro.Designer.InteractiveProperties.DataModel.BaseDataObject, IReuseBlockDataObject
        {
            public string ReuseBlockName => "Filter";
        }

        [Fact]
        public void AReuseBlockCanBeDissolvedOnlyWhileTheHostSwitchesDesignReuseOn()
        {
            // Start puts SchHost's client in DXP.GlobalVars.Client, so GetInternalOptions below
            // returns that client's options object, which the test then answers.
            SchHost.Start();
            var type = typeof(SchPropertiesSharedData).Assembly.GetType("InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels.ReuseBlockViewModel");
            var row = Activator.CreateInstance(type, new IReuseBlockDataObject[] { new ReuseBlock() }, new SchPropertiesSharedData("SCH"));
            var dissolve = (System.Windows.Input.ICommand)Get(row, "DissolveCommand");
            var options = DXP.GlobalVars.Client.GetInternalOptions();
            Assert.Equal("Filter", Get(row, "ValueString"));
            // Before the option is answered, the dissolve command cannot run.
            Assert.False(dissolve.CanExecute(null));

            // Dissolve becomes possible only when the option exists under this exact name and
            // reads true.
            HostObject.Answer(options, "OptionExists", args => (string)args[0] == "System.DesignReuse2.0");
            HostObject.Answer(options, "ReadBoolean", true);
            try
            {
                Assert.True(dissolve.CanExecute(null));
            }
            finally
            {
                // The options belong to the shared client, so the answer is reset in finally;
                // otherwise later tests in the collection would see design reuse switched on.
                HostObject.Answer(options, "OptionExists", false);
            }
        }
    }
}
