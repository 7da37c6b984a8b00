/*
 * Tests the pad data object, first through the PCB property provider and then on its own.
 * CreatePad sets the global client and builds a host pad whose X stack size is the given value on
 * the top layer and 300 on every other layer. CreatePcbProvider gives a data object factory a
 * container that resolves only a pad data object, then creates the PcbPropertyProvider type by
 * reflection from the factory's assembly. The first test wraps a pad and checks that a size change
 * made in the apply callback reaches the host once, with one revalidation. The second test checks
 * on which layers the custom mask can be edited.
 */
using System;
using System.Collections.Generic;
using Interop;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB;
using RT_PCB;
using Xunit;

namespace IppProviders.Tests
{
    public class PcbPadDataModelTests
    {
        /// <summary>
        /// The V7 top layer is derived from the V6 top layer. CreatePad compares layers by ID
        /// against it.
        /// </summary>
        private static readonly Basic.TV7_Layer TopLayer = new PCB.V7_Layer(TV6_Layer.eTopLayer).Data;

        /// <summary>A host pad whose copper sizes are answered per layer; no custom masks.</summary>
        private static IPCB_Pad4 CreatePad(TPadMode mode, int topXSize)
        {
            DXP.GlobalVars.Client = HostObject.Create<RT_ClientServerInterface.IClient>();
            var pad = HostObject.Create<IPCB_Pad4>(typeof(IPCB_Primitive2));
            HostObject.Answer(pad, "GetState_ObjectID", TObjectId.ePadObject);
            HostObject.Answer(pad, "GetState_Mode", mode);
            // Example: for TopLayer the pad answers topXSize, such as 500, and for any other layer
            // ID it answers 300.
            HostObject.Answer(pad, "GetState_XStackSizeOnLayer", a => ((Basic.TV7_Layer)a[0]).ID == TopLayer.ID ? topXSize : 300);
            return pad;
        }

        private static IPropertyProvider CreatePcbProvider()
        {
            var pluginContainer = HostObject.Create<IDependencyContainer>();
            HostObject.Answer(pluginContainer, "ResolveAll", new IDataObject[] { new PcbPadDataObject() });
            var factory = new PcbDataObjectFactory(pluginContainer, HostObject.Create<IPcbDataObjectHelper>());
            // The provider type is looked up by its full name. If the name no longer matches,
            // GetType returns null and Activator.CreateInstance throws.
            var providerType = typeof(PcbDataObjectFactory).Assembly.GetType("Melnotro.Designer.InteractiveProperties.Providers.PCB.PcbPropertyProvider");
            return (IPropertyProvider)Activator.CreateInstance(providerType, factory, HostObject.Create<IPcbViewProvider>(), null);
        }

        [Fact]
        public void ProviderWrapsASelectedPadAndAppliesALayerSizeChangeBack()
        {
            var pad = CreatePad(TPadMode.ePadMode_ThermalRelief, 500);
            HostObject.Answer(pad, "GetState_Name", "A1");
            var written = new List<string>();
            // Each write is recorded as "layerId:size", so the test can require exactly one write,
            // of 700, to the top layer.
            HostObject.Answer(pad, "SetState_XStackSizeOnLayer", a => { written.Add(((Basic.TV7_Layer)a[0]).ID + ":" + a[1]); return null; });
            var validations = 0;
            HostObject.Answer(pad, "ReValidateSizeShape", a => { validations++; return null; });

            var provider = CreatePcbProvider();
            var dataObject = Assert.IsType<PcbPadDataObject>(provider.CreateDataObjectFromExternalObject(pad));
            Assert.Equal("A1", dataObject.Name);
            // The data object reads its size through GetState_XStackSizeOnLayer, so the top layer
            // gives 500, not 300.
            Assert.Equal(500, dataObject.GetXStackSizeOnLayer(TopLayer));

            // The change is made inside the callback passed to ApplyChangesFromDataObject. The
            // test expects it to reach the host as one set call followed by one
            // ReValidateSizeShape call.
            provider.ApplyChangesFromDataObject(pad, dataObject, () => dataObject.SetXStackSizeOnLayer(TopLayer, 700));
            Assert.Equal(new[] { TopLayer.ID + ":700" }, written);
            Assert.Equal(1, validations);
        }

        /// <summary>
        /// A pad's own mask shape can be edited on a paste layer whose paste is on, not on a layer
        /// whose paste is off nor on a copper layer, and nowhere once its component is locked.
        /// </summary>
        [Fact]
        public void CustomMaskIsEditableOnAnEnabledPasteLayerUnlessTheComponentIsLocked()
        {
            var pad = CreatePad(TPadMode.ePadMode_Simple, 500);
            HostObject.Answer(pad, "GetState_IsTopPasteEnabled", true);
            var dataObject = new PcbPadDataObject(pad, HostObject.Create<IPcbDataObjectHelper>());
            // Only IsTopPasteEnabled is answered. The layer with ID 35, held as topPaste, is
            // expected to be editable, and the layer with ID 36 is expected not to be.
            var topPaste = new Basic.TV7_Layer { ID = 35 };

            Assert.True(dataObject.IsPoosibleToEditCustomMaskOnLayer(topPaste));
            Assert.False(dataObject.IsPoosibleToEditCustomMaskOnLayer(new Basic.TV7_Layer { ID = 36 }));
            Assert.False(dataObject.IsPoosibleToEditCustomMaskOnLayer(TopLayer));

            // The locked component is attached after the data object was built, yet the same layer
            // then turns non-editable, so the lock is read each time the check runs.
            var component = HostObject.Create<IPCB_Component>();
            HostObject.Answer(component, "GetState_PrimitiveLock", true);
            HostObject.Answer(pad, "GetState_Component", component);
            Assert.False(dataObject.IsPoosibleToEditCustomMaskOnLayer(topPaste));
        }
    }
}
