/*
 * Builds the schematic provider's data object factory through its Autofac configurator, then
 * checks pin parameters, group parameter edits and image fill through it. SchHost is shared by
 * every SCH test. Its static constructor wires one server whose robot manager records each message
 * sent. Start clears that record and makes its client the global one, so a test sees only messages
 * sent since that call. Factory runs Start first. A test then creates a data object from a host
 * primitive, calls Initialize, and edits through the data object and its wrappers.
 */
extern alias SchDataModel;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Interop;
using InteractiveProperties.Providers.SCH.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;
using SchConfigurator = SchDataModel::Melnotro.Designer.InteractiveProperties.Providers.SCH.PluginDependencyContainerConfigurator;

namespace InteractiveProperties.Tests
{
    /// <summary>
    /// One stand-in SCH server for the schematic tests: the data objects keep the first server
    /// they find for the rest of the process.
    /// </summary>
    internal static class SchHost
    {
        /// <summary>
        /// Message ids as the robot manager receives them in its third argument, in the order they
        /// were sent; Start clears the list.
        /// </summary>
        public static readonly List<ushort> Messages = new List<ushort>();
        /// <summary>
        /// One object answers as all three server interfaces, and it is the only server the client
        /// returns.
        /// </summary>
        public static readonly RT_ClientServerInterface.IServerModule Server =
            HostObject.Create<RT_ClientServerInterface.IServerModule>(typeof(ISch_ServerInterface), typeof(Melnotro.Edp.Interfaces.SchematicInterfaces.ISchDataModelUtils), typeof(IPreferences));
        public static readonly RT_ClientServerInterface.IClient Client = HostObject.Create<RT_ClientServerInterface.IClient>();

        static SchHost()
        {
            var robot = HostObject.Create<ISch_RobotManager>();
            // Each SendMessage records its third argument as a ushort and returns null.
            HostObject.Answer(robot, "SendMessage", a => { Messages.Add((ushort)a[2]); return null; });
            HostObject.Answer(Server, "GetState_RobotManager", robot);
            // Only the name "SCH" gets the server; any other name gets null.
            HostObject.Answer(Client, "GetServerModuleByName", a => (string)a[0] == "SCH" ? Server : null);
        }

        public static void Start()
        {
            // Clearing first means message assertions count only messages sent after this call.
            Messages.Clear();
            DXP.GlobalVars.Client = Client;
        }
    }

    [Collection("SCH")]
    public class SchParameterTests
    {
        private readonly List<ushort> messages = SchHost.Messages;

        /// <summary>The schematic provider's factory, made by its configurator as 119's loader runs it.</summary>
        internal static ISchDataObjectFactory Factory()
        {
            SchHost.Start();
            // The host container answers every Resolve with one data object helper and every
            // ResolveAll with an empty array, whatever type is asked for.
            var hostContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(hostContainer, "Resolve", HostObject.Create<IEdpDataObjectHelper>());
            HostObject.Answer(hostContainer, "ResolveAll", new IDataObject[0]);
            var builder = new ContainerBuilder();
            // The configurator receives the host container and fills the Autofac builder.
            new SchConfigurator().Configure(hostContainer, builder);
            // container is assigned only after Build, so the plugin container's ResolveAll closure
            // reads it lazily. A call before Build would hit null.
            IContainer container = null;
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(pluginContainer, "ResolveAll", a => container.Resolve<IEnumerable<IDataObject>>().ToArray());
            // Registering the plugin container as IDependencyContainer lets resolved types take it
            // and, through ResolveAll, reach every IDataObject the built container holds.
            builder.RegisterInstance(pluginContainer).As<IDependencyContainer>();
            container = builder.Build();
            return container.Resolve<ISchDataObjectFactory>();
        }

        /// <summary>
        /// Name and text are stored on the host object and read back later; system sets what
        /// GetState_IsSystemParameter answers.
        /// </summary>
        private static ISch_Parameter Parameter(string name, string text, bool system = false)
        {
            var parameter = HostObject.Create<ISch_Parameter>();
            parameter.SetState_Name(name);
            parameter.SetState_Text(text);
            HostObject.Answer(parameter, "GetState_IsSystemParameter", system);
            return parameter;
        }

        /// <summary>A pin whose first-level iteration yields the given parameters.</summary>
        private static ISch_Pin Pin(params ISch_Parameter[] parameters)
        {
            var pin = HostObject.Create<ISch_Pin>(typeof(IBasicContainer));
            HostObject.Answer(pin, "GetState_ObjectId", (TObjectId)37);
            // Each SchIterator_Create starts a fresh queue over the same parameters, so a later
            // iteration, as in a reload, sees them all again. FirstSchObject and NextSchObject
            // both dequeue and give null once the queue is empty.
            HostObject.Answer(pin, "SchIterator_Create", a =>
            {
                var queue = new Queue<ISch_Parameter>(parameters);
                var iterator = HostObject.Create<ISch_Iterator>();
                HostObject.Answer(iterator, "FirstSchObject", b => queue.Count > 0 ? queue.Dequeue() : null);
                HostObject.Answer(iterator, "NextSchObject", b => queue.Count > 0 ? queue.Dequeue() : null);
                return iterator;
            });
            return pin;
        }

        [Fact]
        public void APinsParameterIsShownAndEditedThroughItsDataObject()
        {
            var resistance = Parameter("Resistance", "10k");
            var pin = Pin(resistance, Parameter("PinUniqueId", "X1", system: true));
            var dataObject = Assert.IsType<SchPinDataObject>(Factory().CreateDataObjectFromExternalObject(pin));
            dataObject.Initialize();

            // System parameters stay off the list.
            var row = Assert.IsType<SchParameterWrapper>(Assert.Single(dataObject.Parameters));
            // ToString joins the name and the text with a colon.
            Assert.Equal("Resistance:10k", row.ToString());
            Assert.Equal(ParameterType.Parameter.ToString(), row.TypeName);
            // The name lookup ignores case: "RESISTANCE" finds "Resistance".
            Assert.True(dataObject.ExistsParameterName("RESISTANCE"));

            // Setting Value writes the host text inside exactly one begin/end modify pair.
            row.Value = "22k";
            Assert.Equal("22k", resistance.GetState_Text());
            Assert.Equal(new[] { Rt_Core.SchMessageID.eMessage_BeginModify, Rt_Core.SchMessageID.eMessage_EndModify }, messages);

            // A reload keeps the row it has for the same parameter.
            dataObject.ReloadParameters();
            Assert.Same(row, Assert.Single(dataObject.Parameters));
        }

        [Fact]
        public void AReadOnlyParameterIgnoresEditsAndACrossReferenceGetsItsOwnRow()
        {
            var locked = Parameter("Comment", "old");
            var pin = Pin(locked, Parameter("crossref", "A1"));
            var dataObject = (SchPinDataObject)Factory().CreateDataObjectFromExternalObject(pin);
            dataObject.Initialize();

            var rows = dataObject.Parameters.ToList();
            // The parameter named crossref gets a cross-reference wrapper, not a plain parameter
            // row.
            Assert.IsType<Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.SchParameter.SchCrossReferenceWrapper>(rows[1]);
            var row = (SchParameterWrapper)rows[0];
            // With IsReadOnly set, the Value set changes nothing on the host and sends no message,
            // and the row cannot be deleted.
            row.IsReadOnly = true;
            row.Value = "new";
            Assert.Equal("old", locked.GetState_Text());
            Assert.False(row.CanBeDeleted);
            Assert.Empty(messages);
        }

        [Fact]
        public void AGroupEditWritesEverySelectedParameterAndShowsNoValueWhereTheyDiffer()
        {
            var first = Parameter("Value", "1k");
            var second = Parameter("Value", "2k");
            var factory = Factory();
            var pins = new[] { Pin(first), Pin(second) }.Select(p => (SchPinDataObject)factory.CreateDataObjectFromExternalObject(p)).ToList();
            pins.ForEach(p => p.Initialize());

            var group = new SchParameterWrapperGroupEdit(pins.Select(p => (SchParameterWrapper)p.Parameters.Single()), pins, null);
            // 1k and 2k differ, so the group has no value and reports it as undefined; once 3k is
            // set, both agree and the value is defined.
            Assert.Null(group.Value);
            Assert.False(group.IsDefinedValue);

            group.Value = "3k";
            Assert.Equal(new[] { "3k", "3k" }, new[] { first.GetState_Text(), second.GetState_Text() });
            Assert.True(group.IsDefinedValue);
        }

        [Fact]
        public void AnImagesBorderToggleIsItsRectanglesSolidFill()
        {
            var image = HostObject.Create<ISch_Image>(typeof(IBasicContainer));
            HostObject.Answer(image, "GetState_ObjectId", (TObjectId)11);
            var dataObject = Assert.IsType<SchImageDataObject>(Factory().CreateDataObjectFromExternalObject(image));
            dataObject.Initialize();

            // Showing the border sets the image's solid flag, and the fill colour goes to the
            // image's area colour.
            dataObject.IsLineVisible = true;
            Assert.True(image.GetState_IsSolid());
            dataObject.FillColor = 0xFF00;
            Assert.Equal(0xFF00u, image.GetState_AreaColor());
        }
    }
}
