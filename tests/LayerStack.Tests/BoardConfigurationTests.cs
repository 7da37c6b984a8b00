/*
 * Checks two parts of the board configuration view models. MechanicalLayerEditorViewModel is
 * initialized with a layer, a list of kinds, and two predicates: one says whether a layer number
 * is free, the other whether it is in range. It renames a default-named layer after its kind,
 * validates the number through its indexer, and applies kind, name and number back to the layer.
 * ComponentLayerSourceCollectionTreeAdapter groups component layers by stack, and each group's
 * top-layer visibility toggle cycles through fully shown, hidden and the original mix.
 */
using System;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.PCB.Common.DocumentViews.BoardConfiguration.Infra;
using Melnotro.PCB.Common.DocumentViews.BoardConfiguration.Models;
using Melnotro.PCB.Common.DocumentViews.BoardConfiguration.ViewModels;
using RT_PCB;
using Xunit;

namespace LayerStack.Tests
{
    public class BoardConfigurationTests
    {
        /// <summary>
        /// Builds a mechanical layer over a new model. Id defaults to 1 and kind to eNoMechanical,
        /// so the layer starts without a kind.
        /// </summary>
        static MechanicalLayerViewModel Mechanical(string name, string shortName, uint id = 1, TMechanicalLayerKind kind = TMechanicalLayerKind.eNoMechanical) =>
            new MechanicalLayerViewModel(new MechanicalLayerModel { Id = id, Name = name, ShortName = shortName, MechLayerKind = kind });

        /// <summary>
        /// free defaults to every number being free and inRange to 1 through 1024, so each test
        /// passes only the predicate it exercises.
        /// </summary>
        static MechanicalLayerEditorViewModel Editor(MechanicalLayerViewModel layer, Predicate<int> free = null, Predicate<int> inRange = null)
        {
            var editor = new MechanicalLayerEditorViewModel();
            editor.Initialize(layer, new ObservableCollectionEx<MechanicalLayerKindLookupItem>(), free ?? (n => true), inRange ?? (n => n >= 1 && n <= 1024));
            return editor;
        }

        [Fact]
        public void MechanicalLayerEditorRenamesADefaultNamedLayerByKindAndAppliesKindNameAndNumber()
        {
            // "Mechanical 13" counts as a default name, so picking a kind replaces it with the
            // kind's name, StiffenerOnTop.
            var layer = Mechanical("Mechanical 13", "13");
            var editor = Editor(layer);

            editor.MechLayerKind = TMechanicalLayerKind.eMechanical_StiffenerOnTop;
            editor.LayerNumber = 14;
            Assert.Equal("StiffenerOnTop", editor.LayerName);
            Assert.True(editor.IsChanged);

            // ApplyChanges writes kind, name and number to the layer; the number also becomes the
            // short name, "14".
            editor.ApplyChanges(layer);
            Assert.Equal(TMechanicalLayerKind.eMechanical_StiffenerOnTop, layer.MechLayerKind);
            Assert.Equal("StiffenerOnTop", layer.Name);
            Assert.Equal("14", layer.ShortName);
            Assert.Equal(14, layer.LayerNumber);
        }

        [Fact]
        public void MechanicalLayerEditorOpensADefaultNamedLayerOfAKindUnchanged()
        {
            // A layer that already has a kind opens with its default name kept and no pending
            // change. Renaming happens when a kind is picked in the editor, not on opening.
            var editor = Editor(Mechanical("Mechanical 13", "13", kind: TMechanicalLayerKind.eMechanical_StiffenerOnTop));

            Assert.Equal("Mechanical 13", editor.LayerName);
            Assert.False(editor.IsChanged);
        }

        [Fact]
        public void MechanicalLayerEditorKeepsANameTheUserTyped()
        {
            var editor = Editor(Mechanical("Board outline", "13"));

            editor.MechLayerKind = TMechanicalLayerKind.eMechanical_StiffenerOnTop;

            Assert.Equal("Board outline", editor.LayerName);
        }

        [Fact]
        public void MechanicalLayerEditorRefusesATakenOrOutOfRangeNumber()
        {
            // Only number 2 is taken.
            var editor = Editor(Mechanical("Mechanical 13", "13"), free: n => n != 2);

            editor.LayerNumber = 2;
            // Validation messages come from the indexer keyed by property name. An invalid number
            // leaves IsChanged false, and a valid one clears the message to null.
            Assert.Equal("Layer number already exist", editor[nameof(editor.LayerNumber)]);
            Assert.False(editor.IsChanged);

            // 2000 is free but outside 1 to 1024, so the range message replaces the taken-number
            // message.
            editor.LayerNumber = 2000;
            Assert.Equal("Layer number should range from 1 to 1024", editor[nameof(editor.LayerNumber)]);
            Assert.False(editor.IsChanged);

            editor.LayerNumber = 20;
            Assert.Null(editor[nameof(editor.LayerNumber)]);
            Assert.True(editor.IsChanged);
        }

        /// <summary>
        /// Both layers are enabled, so only visibility varies between them.
        /// </summary>
        static SignalAndPlaneLayerViewModel Layer(uint id, bool visible) =>
            new SignalAndPlaneLayerViewModel(new LayerModel { Id = id, IsVisible = visible, IsEnabled = true });

        [Fact]
        public void ComponentStackGroupShowsAMixedSideFullyThenHidesAndRestoresTheMix()
        {
            // Both flags are set so the stack group is shown. The default board in the next test
            // leaves the groups hidden.
            var board = new BoardConfigurationViewModel { DisplaySeparateComponentLayers = true, EnableSeparateComponentLayers = true };
            var a = new ComponentLayerViewModel("stack1", "Rigid", Layer(1, true), Layer(2, true), true);
            // a has top and bottom visible, while b has its top hidden, so the group's top side
            // starts mixed.
            var b = new ComponentLayerViewModel("stack1", "Rigid", Layer(3, false), Layer(4, true), true);
            var source = new ComponentLayerSourceCollectionTreeAdapter(board, new RangeObservableCollection<ComponentLayerViewModel>(new[] { a, b }));
            var group = (ComponentLayerStackGroupTreeAdapter)source.GetLayersForGroup(source.GetGroups().Single());

            // On a mixed side, the first false shows every top layer, the second false hides them
            // all, and true restores the earlier mix. The bottom layers are never touched.
            group.AreAnyGroupComponentTopLayersVisible = false;
            Assert.True(a.Top.IsVisible && b.Top.IsVisible);

            group.AreAnyGroupComponentTopLayersVisible = false;
            Assert.False(a.Top.IsVisible || b.Top.IsVisible);

            group.AreAnyGroupComponentTopLayersVisible = true;
            Assert.True(a.Top.IsVisible);
            Assert.False(b.Top.IsVisible);
            Assert.True(a.Bottom.IsVisible && b.Bottom.IsVisible);
        }

        [Fact]
        public void ComponentLayersAreGroupedByStackAndRegroupedWhenTheSourceChanges()
        {
            var board = new BoardConfigurationViewModel();
            var layers = new RangeObservableCollection<ComponentLayerViewModel>(new[] { new ComponentLayerViewModel("stack1", "Rigid", Layer(1, true), Layer(2, true), true) });
            var source = new ComponentLayerSourceCollectionTreeAdapter(board, layers);

            // Adding to the source collection regroups, and the new stack appears as a second
            // group after Rigid.
            layers.Add(new ComponentLayerViewModel("stack2", "Flex", Layer(3, true), Layer(4, true), true));

            Assert.Equal(new[] { "Rigid", "Flex" }, source.GetGroups().Select(g => g.Name));
            Assert.Single(source.GetLayersForGroup(new LayerGroupInfo("stack2", "Flex")).Layers);
            // A group with no layers gives an empty list rather than null or an exception.
            Assert.Empty(source.GetLayersForGroup(new LayerGroupInfo("stack3", "Other")).Layers);
            Assert.True(source.AreGroupsHidden);
        }
    }
}
