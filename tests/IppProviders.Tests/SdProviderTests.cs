using System;
using System.Linq;
using System.Reflection;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using RT_ClientServerInterface;
using Rt_SystemDesign;
using Xunit;
using Melnotro.Designer.InteractiveProperties.Providers.SD;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;

namespace IppProviders.Tests
{
    public class SdProviderTests
    {
        /// <summary>
        /// The provider the views' configurator registers, made with the part's factory; the host's
        /// view service (a Windows Forms element host) and the configurator's assembly scan (WPF)
        /// can't be had under Mono.
        /// </summary>
        private static IPropertyProvider LoadSdProvider()
        {
            var providerType = typeof(SystemDesignUnitValueConverter).Assembly.GetType("Melnotro.Designer.InteractiveProperties.Providers.SD.SdPropertyProvider");
            var factory = new SdDataObjectFactory(HostObject.Create<IDataObjectHelper>());
            return (IPropertyProvider)Activator.CreateInstance(providerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { factory, null }, null);
        }

        [Fact]
        public void SdProviderWrapsTheSelectedLineThroughTheFactory()
        {
            var provider = LoadSdProvider();
            Assert.Equal("SD", provider.Id);
            Assert.Equal(new[] { "SdDoc" }, provider.GetNativeDocumentKinds());

            var line = HostObject.Create<IDrawingObjectLine>();
            HostObject.Answer(line, "GetStartPointX", 12.5);
            var document = HostObject.Create<IServerDocument>(typeof(ISystemDesignServerDrawingDocument));
            HostObject.Answer(document, "GetSelectedDrawingObjects", new IDrawingPrimitive[] { line });
            var selected = provider.ReadSelectionFromDocumentExplicit(document, false).Single();
            Assert.True(provider.IsPrimitiveRecognized(selected.Obj));

            var dataObject = Assert.IsType<SdLineDataObject>(provider.CreateDataObjectFromExternalObject(selected.Obj));
            Assert.Equal(DataObjectDomain.SystemDesign, dataObject.GetDomain());
            Assert.Equal(12.5, dataObject.StartPointX);
            Assert.Null(provider.CreateDataObjectFromExternalObject("not a primitive"));
        }

        [Fact]
        public void LineEditsGoBackToTheDrawingObject()
        {
            var line = HostObject.Create<IDrawingObjectLine>();
            var dataObject = (SdLineDataObject)LoadSdProvider().CreateDataObjectFromExternalObject(line);
            var changed = new System.Collections.Generic.List<string>();
            dataObject.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            dataObject.EndPointY = 40;
            dataObject.LineColor = 0xFF0000;

            Assert.Equal(40, line.GetEndPointY());
            Assert.Equal(0xFF0000u, line.GetLineColor());
            Assert.Equal(new[] { "EndPointY", "LineColor" }, changed);
        }

        [Fact]
        public void FactoryMakesTheDataObjectOfEachPrimitiveKind()
        {
            var factory = new SdDataObjectFactory(HostObject.Create<IDataObjectHelper>());
            Assert.IsType<SdCircleDataObject>(factory.CreateDataObjectFromExternalObject(HostObject.Create<IDrawingObjectCircle>()));
            Assert.IsType<SdArcDataObject>(factory.CreateDataObjectFromExternalObject(HostObject.Create<IDrawingObjectArc>()));
            Assert.IsType<SdPictureDataObject>(factory.CreateDataObjectFromExternalObject(HostObject.Create<IDrawingObjectPicture>()));
            Assert.Null(factory.CreateDataObjectFromExternalProcess(HostObject.Create<IDrawingObjectLine>()));
        }
    }
}
