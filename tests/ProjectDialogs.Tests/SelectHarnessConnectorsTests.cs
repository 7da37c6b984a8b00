/*
 * Tests for the select harness connectors dialog's view model. A connection point is given an
 * owning document whose iterator yields a mixed list of objects, and one connector already
 * connected by unique id. The view model must offer only harness components, splices and
 * no-connects not yet connected, by display name. It must hand back the ticked ones as a
 * comma-joined list of unique ids.
 */
using System.Linq;
using Autofac;
using Interop;
using Melnotro.Sch.SchematicDialogs.Plugin;
using Melnotro.Sch.SchematicDialogs.UI.ViewModels.SelectHarnessConnectors;
using Rt_Schematic;
using SCHInterfaces;
using Xunit;

namespace ProjectDialogs.Tests
{
    public class SelectHarnessConnectorsTests
    {
        private static T Connectable<T>(string uniqueId) where T : class, ISch_BasicContainer
        {
            var candidate = HostObject.Create<T>();
            HostObject.Answer(candidate, "GetState_UniqueId", uniqueId);
            HostObject.Answer(candidate, "GetState_Designator", uniqueId.ToLower());
            return candidate;
        }

        [Fact]
        public void TheDialogOffersTheObjectsTheConnectionPointIsNotConnectedToAndHandsBackTheTickedOnes()
        {
            var j1 = Connectable<ISch_HarnessComponent>("C1");
            // The harness component shows its designator text J1 rather than the lower-case
            // designator.
            HostObject.Answer(j1.GetState_SchDesignator(), "GetState_Text", "J1");
            // The plain container is not offered, and the shield SH1 is already connected.
            var objects = new ISch_BasicContainer[] { j1, HostObject.Create<ISch_BasicContainer>(), Connectable<ISch_HarnessSpliceData>("S1"), Connectable<ISch_HarnessShieldData>("SH1"), Connectable<ISch_HarnessNoConnectData>("N1") };
            var next = 0;
            var iterator = HostObject.Create<ISch_Iterator>();
            // FirstSchObject resets the position, so the document can be iterated more than once.
            HostObject.Answer(iterator, "FirstSchObject", a => { next = 1; return objects[0]; });
            HostObject.Answer(iterator, "NextSchObject", a => next < objects.Length ? objects[next++] : null);
            var document = HostObject.Create<ISch_Document>();
            HostObject.Answer(document, "SchIterator_Create", iterator);
            var connected = HostObject.Create<ISch_HarnessLayoutConnectionPointConnector>();
            HostObject.Answer(connected, "GetState_UniqueId", "SH1");
            var point = HostObject.Create<ISch_HarnessLayoutConnectionPoint>(typeof(ISchHarnessLayoutConnectionPoint));
            HostObject.Answer(point, "GetState_OwnerSchDocument", document);
            HostObject.Answer(point, "GetState_ConnectorsCount", 1);
            HostObject.Answer(point, "GetState_Connector", connected);

            var viewModel = IoCProvider.Init().Resolve<SelectHarnessConnectorsViewModel>();
            viewModel.Init((ISchHarnessLayoutConnectionPoint)point);

            // Order follows the iterator, and the connected SH1 and the plain container are left
            // out.
            Assert.Equal(new[] { "J1", "s1", "n1" }, viewModel.Connectors.Select(c => c.Name));
            viewModel.Connectors[0].IsSelected = true;
            viewModel.Connectors[2].IsSelected = true;
            // Ids of ticked entries, in list order, joined by commas: the first and third entries
            // give "C1,N1".
            Assert.Equal("C1,N1", viewModel.ConnectorIds);
        }
    }
}
