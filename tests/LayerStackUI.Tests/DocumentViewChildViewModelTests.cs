/*
 * Checks DocumentViewChildViewModelBase against its owning DocumentViewModelBase. A child follows
 * only its own document: it re-announces IsLayerStackNotSelected when that document's stack
 * selection changes. It shows or hides itself by ViewId when a rigid-flex 2 document selects the
 * board. It reads printed and rigid-flex state from the active feature set and re-announces it
 * when the shared UIContainer's messenger carries a feature-set message with that document's id.
 * Disposing a child stops its notifications. A final test covers BoardBranchViewModel's section
 * events and row count.
 */
using System;
using System.Collections.Generic;
using Interop;
using Melnotro.Infrastructure.Wpf;
using Melnotro.LayerStackManager.Component.Configuration;
using Melnotro.LayerStackManager.Component.Configuration.FeatureDescriptors;
using Melnotro.LayerStackManager.Messages;
using Melnotro.LayerStackManager.Services;
using Melnotro.LayerStackManager.UI.ViewModels;
using Melnotro.LayerStackManager.UI.ViewModels.Board.Models;
using Melnotro.LayerStackManager.UI.ViewModels.Board.SectionModels;
using Xunit;

namespace LayerStackUI.Tests
{
    public class DocumentViewChildViewModelTests
    {
        /// <summary>
        /// A minimal subclass that only forwards the document and container to the base.
        /// </summary>
        private class DocumentViewModel : DocumentViewModelBase
        {
            public DocumentViewModel(IStackupDocumentInternal document, UIContainer container) : base(document, container) { }
        }

        private class ChildViewModel : DocumentViewChildViewModelBase
        {
            private readonly string viewId;
            public ChildViewModel(DocumentViewModelBase document, string viewId = "Stackup") : base(document) { this.viewId = viewId; }
            public override string ViewId => viewId;
        }

        /// <summary>
        /// Builds a document with the given id and rigid-flex 2 flag. Each named feature is a key
        /// of the active feature set, with a null value.
        /// </summary>
        private static IStackupDocumentInternal Document(Guid id, bool rigidFlex2 = false, params string[] features)
        {
            var document = HostObject.Create<IStackupDocumentInternal>();
            HostObject.Answer(document, "DocumentId", id);
            HostObject.Answer(document, "IsRigidFlex2", rigidFlex2);
            var featureSets = HostObject.Create<IFeatureSetManager>();
            var active = new Dictionary<string, object>();
            foreach (var feature in features) active[feature] = null;
            HostObject.Answer(featureSets, "ActiveFeatureSet", active);
            HostObject.Answer(document, "FeatureSetManager", featureSets);
            return document;
        }

        [Fact]
        public void SelectingAStackNotifiesTheChildrenOfThatDocumentOnly()
        {
            // Both documents share one container, so the test also shows that a change in other
            // does not reach a child of document.
            var container = new UIContainer();
            var document = new DocumentViewModel(Document(Guid.NewGuid()), container);
            var other = new DocumentViewModel(Document(Guid.NewGuid()), container);
            var child = new ChildViewModel(document);
            var changed = new List<string>();
            child.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.True(child.IsLayerStackNotSelected);
            other.SelectedStackId = Guid.NewGuid();
            Assert.Empty(changed);

            document.SelectedStackId = Guid.NewGuid();
            // Only IsLayerStackNotSelected is raised.
            Assert.Equal(new[] { "IsLayerStackNotSelected" }, changed);
            Assert.False(child.IsLayerStackNotSelected);

            // With no stack selected but a blank section selected, the child still counts as
            // having a selection.
            document.SelectedStackId = null;
            document.IsSelectedBlankSection = true;
            Assert.False(child.IsLayerStackNotSelected);

            // After Dispose the child no longer listens, so the count stays at the three
            // notifications raised before.
            child.Dispose();
            document.SelectedStackId = Guid.NewGuid();
            Assert.Equal(3, changed.Count);
        }

        [Fact]
        public void TheBoardViewAloneShowsWhenTheBoardIsSelectedInARigidFlex2Document()
        {
            var rigidFlex2 = new DocumentViewModel(Document(Guid.NewGuid(), true), new UIContainer());
            var board = new ChildViewModel(rigidFlex2, "Board");
            var stackup = new ChildViewModel(rigidFlex2, "Stackup");
            var changed = new List<string>();
            stackup.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // Before any part is selected, the Stackup view shows and the Board view does not.
            Assert.False(board.IsViewVisible);
            Assert.True(stackup.IsViewVisible);
            rigidFlex2.SelectedDocumentPartViewId = "Board";
            Assert.True(board.IsViewVisible);
            Assert.False(stackup.IsViewVisible);
            Assert.Contains("IsViewVisible", changed);

            // In a document that is not rigid-flex 2, selecting Board does not make the board view
            // visible.
            var plain = new DocumentViewModel(Document(Guid.NewGuid()), new UIContainer());
            plain.SelectedDocumentPartViewId = "Board";
            Assert.False(new ChildViewModel(plain, "Board").IsViewVisible);
        }

        [Fact]
        public void FeatureSetDecidesPrintedAndRigidFlexAndItsChangeIsAnnounced()
        {
            var id = Guid.NewGuid();
            var container = new UIContainer();
            // The active feature set decides the flags. The rigid-flex advanced feature gives
            // IsRigidFlex without IsPrintedType, and printed electronics gives the reverse.
            var advanced = new ChildViewModel(new DocumentViewModel(Document(id, false, RigidFlexAdvancedFeature.Id), container));
            Assert.True(advanced.IsRigidFlex);
            Assert.False(advanced.IsPrintedType);
            var printed = new ChildViewModel(new DocumentViewModel(Document(Guid.NewGuid(), false, PrintedElectronicsStackupFeature.Id), new UIContainer()));
            Assert.True(printed.IsPrintedType);
            Assert.False(printed.IsRigidFlex);

            var noFeatures = HostObject.Create<IStackupDocumentInternal>();
            // A document without a feature set manager reads as not rigid-flex instead of
            // throwing.
            HostObject.Answer(noFeatures, "FeatureSetManager", null);
            Assert.False(new ChildViewModel(new DocumentViewModel(noFeatures, new UIContainer())).IsRigidFlex);

            var changed = new List<string>();
            advanced.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            GalaSoft.MvvmLight.Messaging.IMessenger messenger = container.Messenger;
            // A message for another document id changes nothing. One for this document
            // re-announces the three feature-derived properties in the order asserted below.
            messenger.Send(new DocumentFeatureSetChangedMessage(Guid.NewGuid()));
            Assert.Empty(changed);
            messenger.Send(new DocumentFeatureSetChangedMessage(id));
            Assert.Equal(new[] { "IsPrintedType", "IsRigidFlex", "IsRigidFlex2" }, changed);
        }

        [Fact]
        public void BoardRowsFollowTheDeepestSectionAndEachChangeIsAnnounced()
        {
            // BranchSectionChanged is raised once for each section added.
            var board = new BoardBranchViewModel();
            var changes = 0;
            board.BranchSectionChanged += (s, e) => changes++;
            var rigid = new BranchSectionViewModel(Guid.NewGuid());
            rigid.Layers.Add(new LayerSectionViewModel());
            rigid.Layers.Add(new LayerSectionViewModel { MaterialMismatchReason = "differs" });
            var flex = new BranchSectionViewModel(Guid.NewGuid());
            flex.Layers.Add(new LayerSectionViewModel());
            board.BranchSections.Add(rigid);
            board.BranchSections.Add(flex);

            Assert.Equal(2, changes);
            // LayerRowsCount follows the section with the most layers, two in rigid. Flex has no
            // layer at index 1 and returns null for it.
            Assert.Equal(2, board.LayerRowsCount);
            Assert.Null(flex.GetLayerByIndex(1));
            // A section reports mismatched materials when one of its layers has a
            // MaterialMismatchReason.
            Assert.True(rigid.HasMaterialsMismatchedLayers);
            Assert.False(flex.HasMaterialsMismatchedLayers);
        }
    }
}
