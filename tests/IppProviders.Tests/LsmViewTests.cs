/*
 * Tests the layer-stack views: the provider reading a document's selection, drill-span errors, the
 * differential-pair width and gap locks, and the notice that impedances are outdated. Data objects
 * are built over entities from LsmDataModelTests.Entity and handed to the Lsm2 view models, which
 * read and write the entity through them. ErrorOn builds a validation result that holds one error
 * tied to one property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Interop;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views;
using Melnotro.ImpedanceCalculator;
using Melnotro.Infrastructure.Validation;
using Melnotro.LayerStackManager;
using Melnotro.LayerStackManager.Integrations;
using Melnotro.LayerStackManager.Integrations.Document;
using Melnotro.LayerStackManager.Integrations.DrillSpan;
using Melnotro.LayerStackManager.Integrations.Impedance;
using RT_ClientServerInterface;
using Xunit;

namespace IppProviders.Tests
{
    public class LsmViewTests
    {
        /// <summary>
        /// GetErrorsForProperty returns the error only for propertyName and an empty array for any
        /// other name.
        /// </summary>
        private static IValidationResult ErrorOn(string propertyName, string content)
        {
            var error = HostObject.Create<IValidationError>();
            HostObject.Answer(error, "PropertyName", propertyName);
            HostObject.Answer(error, "Content", content);
            var result = HostObject.Create<IValidationResult>();
            HostObject.Answer(result, "HasErrors", true);
            HostObject.Answer(result, "Errors", new[] { error });
            HostObject.Answer(result, "GetErrorsForProperty", a => (string)a[0] == propertyName ? new[] { error } : new IValidationError[0]);
            return result;
        }

        [Fact]
        public void LsmProviderReadsSelectionOfLayerStackDocumentsThroughTheFactory()
        {
            var container = LsmDataModelTests.LoadLsmPlugin();

            // The provider the views' configurator registers, made with the plug-in's factory; the
            // host's view service it also takes can't be had under Mono.
            var providerType = typeof(Lsm2ImpedanceViewModel).Assembly.GetType("Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.LsmPropertyProvider");
            // Made with the plug-in's own factory, while the view service argument is null.
            var provider = (IPropertyProvider)Activator.CreateInstance(providerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { container.Resolve<ILsmDataObjectFactory>(), null }, null);
            Assert.Equal("LSM", provider.Id);
            // The provider claims three native document kinds.
            Assert.Equal(new[] { "LsmDoc", "LsmPcbDoc", "LsmDocX" }, provider.GetNativeDocumentKinds());

            var span = LsmDataModelTests.Entity<ILayerStackDrillSpanEntity>(LayerStackEntityType.DrillSpan);
            // The document also takes ILayerStackServerDocument, from whose GetSelectedEntities
            // the provider reads its selection.
            var document = (IServerDocument)HostObject.Create(typeof(IServerDocument), typeof(ILayerStackServerDocument));
            HostObject.Answer(document, "GetSelectedEntities", new ILayerStackEntity[] { span });

            var selected = provider.ReadSelectionFromDocumentExplicit(document, false).Single().Obj;
            Assert.True(provider.IsPrimitiveRecognized(selected));
            Assert.IsType<LsmDrillSpanDataObject>(provider.CreateDataObjectFromExternalObject(selected));
        }

        [Fact]
        public void DrillSpanReportsItsOwnErrorsBesideTheStackErrors()
        {
            var span = LsmDataModelTests.Entity<ILayerStackDrillSpanEntity>(LayerStackEntityType.DrillSpan);
            // The stack-wide error sits on an empty property name.
            HostObject.Answer(span, "ValidationResult", ErrorOn("", "Stack is not symmetric"));
            HostObject.Answer(span, "DrillSpanValidationResults", (object)null);
            var viewModel = new Lsm2DrillSpanViewModel { DataObjects = new[] { new LsmDrillSpanDataObject(span, null) } };
            Assert.True(viewModel.HasErrors);
            // With no drill-span results, StopLayerId has no errors, while the stack error still
            // makes HasErrors true.
            Assert.Empty(viewModel.GetErrors("StopLayerId").Cast<object>());

            // The answer changes after the view model was built, and GetErrors shows the new error
            // without any update call.
            HostObject.Answer(span, "DrillSpanValidationResults", ErrorOn("StopLayerId", "Stop layer is above the start layer"));
            Assert.Equal(new object[] { "Stop layer is above the start layer" }, viewModel.GetErrors("StopLayerId").Cast<object>());
            // A null property name returns the stack-wide error, which was filed under the empty
            // name.
            Assert.Equal(new object[] { "Stack is not symmetric" }, viewModel.GetErrors(null).Cast<object>());
        }

        [Fact]
        public void DifferentialWidthAndGapLocksExcludeEachOther()
        {
            var profile = LsmDataModelTests.Entity<ILayerStackImpedanceEntity>(LayerStackEntityType.Impedance);
            profile.Type = ImpedanceProfileType.TL_DIFF;
            // A differential profile starting with both width and gap left free.
            profile.CalcMode = TLCalculationMode.IndicatedBoth;
            var viewModel = new Lsm2ImpedanceViewModel { DataObjects = new[] { new LsmImpedanceDataObject(profile, null) } };
            var changed = new List<string>();
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            viewModel.TraceWidthLocked = true;
            // Locking the width switches the mode to IndicatedWidth and raises a CalcMode change.
            Assert.Equal(TLCalculationMode.IndicatedWidth, profile.CalcMode);
            Assert.Contains(nameof(Lsm2ImpedanceViewModel.CalcMode), changed);
            viewModel.TraceGapLocked = true;
            // Locking the gap switches to IndicatedSpacing and clears the width lock, so at most
            // one lock holds at a time.
            Assert.Equal(TLCalculationMode.IndicatedSpacing, profile.CalcMode);
            Assert.False(viewModel.TraceWidthLocked);
            viewModel.TraceGapLocked = false;
            // With neither lock left, the mode goes back to IndicatedBoth.
            Assert.Equal(TLCalculationMode.IndicatedBoth, profile.CalcMode);
        }

        [Fact]
        public void OutdatedImpedancesOfferToRunTheCalculator()
        {
            var profile = LsmDataModelTests.Entity<ILayerStackImpedanceEntity>(LayerStackEntityType.Impedance);
            int runs = 0;
            // runs counts the calculator calls.
            HostObject.Answer(profile, "RunImpedanceCalculator", a => runs++);
            HostObject.Answer(profile, "IsResultOutdated", true);
            var viewModel = new Lsm2ImpedanceViewModel { DataObjects = new[] { new LsmImpedanceDataObject(profile, null) } };

            // Notifications are built during the update cycle, so one BeginUpdate and EndUpdate
            // pair is needed before they can be read.
            viewModel.BeginUpdate();
            viewModel.EndUpdate();

            var notice = Assert.Single(viewModel.NotificationMessages);
            Assert.Equal("Update", notice.ActionText);
            // The notice's Update action runs the impedance calculator once.
            notice.Command.Execute(null);
            Assert.Equal(1, runs);
        }
    }
}
