/*
 * Builds the row and column data behind the tree-list grids of the Gerber fabrication dialog. It
 * covers layer categories with child layer rows, drill and board-profile rows, the aperture table,
 * and the mechanical-layer selector dialog. Every row carries an editable file-name cell plus Plot
 * and optional Mirror checkboxes whose handlers write straight into the IGerberSettingsRepository
 * and then recompute the tri-state of the parent category checkboxes. Categories are found by
 * their localized display name, which is taken from `categories` by the integer value of
 * TLayerGroupType. The static `isUpdating` flag is shared state: UpdateCategoryChildren sets it so
 * that bulk changes to child checkboxes do not trigger parent recomputation part-way through.
 * PopulateTreeViewControlCategoryData builds all the data in a fixed order and finishes by pruning
 * empty categories and refreshing the parent states.
 */
using Melnotro.Common.Dialogs.FabricationDialog.Converters;
using Melnotro.Common.Dialogs.FabricationDialog.Helpers;
using Melnotro.Common.Dialogs.FabricationDialog.Repositories;
using Melnotro.Common.Dialogs.FabricationDialog.ViewModels;
using Melnotro.Common.Dialogs.Properties;
using Melnotro.Controls.Wpf;
using Melnotro.Controls.Wpf.Helpers;
using Melnotro.PCB.Dialogs.FabricationDialog.Models;
using Melnotro.PCB.Dialogs.FabricationDialog.Views;
using Melnotro.PCB.Dialogs.Properties;
using Melnotro.Pcb.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Basic;
using RT_GerberOutputs;
using RT_PCB;
using PCB;
using CheckBox = Melnotro.Controls.Wpf.CheckBox;
using TextBox = Melnotro.Controls.Wpf.TextBox;
using Grid = System.Windows.Controls.Grid;
using TextBlock = Melnotro.Controls.Wpf.TextBlock;
using Button = Melnotro.Controls.Wpf.Button;

namespace Melnotro.PCB.Dialogs.FabricationDialog.ViewModels
{
    /// <summary>
    /// Stateless apart from `isUpdating`, so every caller shares that flag and these helpers are
    /// only meant to be used from the UI thread that owns the created controls.
    /// </summary>
    public static class TreeListDataHelper
    {
        #region Private fields

        /// <summary>
        /// The aperture grid always shows at least this many rows; blank rows are appended when the
        /// repository has fewer apertures with a valid D-code.
        /// </summary>
        private const int MinRowCount = 3;

        /// <summary>
        /// Set only inside UpdateCategoryChildren. While it is true, UpdateCategoriesState returns
        /// immediately, so each child checkbox handler fired by a programmatic IsChecked change
        /// writes its own setting without re-deriving parent states from a half-updated set of
        /// children.
        /// </summary>
        private static bool isUpdating = false;

        /// <summary>
        /// Indexed by `(int)TLayerGroupType`, so the order of entries must follow the enum order
        /// shown in the trailing comments. The strings also act as lookup keys (category rows are
        /// matched by `Category == categories[...]`), so two groups with the same localized text
        /// could not be told apart.
        /// </summary>
        private static string[] categories = new[]
        {
            Resource.FabricationDialog_BoardOutline,                // lgtBoardOutline
            Resource.FabricationDialog_CooperLayers,                // lgtCopperLayers
            Resource.FabricationDialog_Silkscreen,                  // lgtSilkscreen
            Resource.FabricationDialog_SolderMask,                  // lgtSolderMask
            Resource.FabricationDialog_PasteMask,                   // lgtPasteMask
            Resource.FabricationDialog_MechanicalLayers,            // lgtMechanicalLayers
            Resource.FabricationDialog_IPC4761ViaTypeFeatures,      // lgtViaStructures
            Resource.FabricationDialog_OtherLayers,                 // lgtOtherLayers
            Resource.FabricationDialog_CustomLayers,                // lgtCustomLayers
            Resource.FabricationDialog_Drills,                      // lgtDrills
            Resources.FabricationDialog_Drill_drawing,              // lgtDrillDrawing
            Resources.FabricationDialog_Drill_guide,                // lgtDrillGuide
            Resource.FabricationDialog_All_Plots                    // lgtAll
        };

        /// <summary>
        /// Indexed by `(int)DrillFileKinds` in PopulateDrillSubcategories, so the order must follow
        /// that enum; these names become the captions of the drill subcategory rows.
        /// </summary>
        private static string[] subCategories = new[]
        {
            Resources.TreeListDataHelper_subCategories_Non_plated_through_hole_drills,  // gfkNPTH   
            Resources.TreeListDataHelper_subCategories_Plated_through_hole_drills,      // gfkPTH 
            Resources.TreeListDataHelper_subCategories_Plated_blind_and_burried_vias,   // gfkBlindViaHoles 
            Resources.TreeListDataHelper_subCategories_Micro_Via_drills,                // gfkMicroVias
            Resources.TreeListDataHelper_subCategories_Back_drilling                    // gfkBackDrills 
        };

        #endregion

        #region Tree initialization

        /// <summary>
        /// Builds the checkbox used for Plot, Mirror and selector cells. The same handler is
        /// attached to both Checked and Unchecked, so it must read the new value from
        /// `((CheckBox)sender).IsChecked` rather than assume a direction. A null `isChecked` starts
        /// the box in the indeterminate state, which category rows use until UpdateCategoriesState
        /// sets them.
        /// </summary>
        public static object CreateCheckedContent(
            bool? isChecked,
            RoutedEventHandler onChecked = null,
            Visibility visibility = Visibility.Visible,
            HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
            Thickness? margin = null)
        {
            var checkBox = new CheckBox
            {
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = VerticalAlignment.Center,
                IsChecked = isChecked,
            };

            // Without a handler the checkbox is display-only as far as this class is concerned;
            // nothing is written back when it changes.
            if (onChecked != null)
            {
                checkBox.Checked += onChecked;
                checkBox.Unchecked += onChecked;
            }

            checkBox.Visibility = visibility;

            // A null margin leaves the control's default margin alone instead of overwriting it
            // with zero.
            if(margin != null)
            {
                checkBox.Margin = margin.Value;
            }

            return checkBox;
        }

        /// <summary>
        /// Returns a panel that holds a read-mode TextBlock and an edit-mode TextBox, both bound to
        /// `content.BindValue`. Clicking the text switches to the editor; losing focus switches
        /// back and reverts invalid names. `tceh` runs on every keystroke, because the binding
        /// pushes changes on PropertyChanged, and that is where callers commit valid names to the
        /// repository. The `isReadOnly` flag lets a row show the swap behaviour while preventing
        /// typing.
        /// </summary>
        private static object CreateTextEdit(
            IGerberSettingsRepository repository,
            object layer,
            TGerberFileKind fileKind,
            IEnumerable<TV7_Layer> layers,
            TreeViewControlCell content,
            TextChangedEventHandler tceh,
            bool isReadOnly = false)
        {
            var result = new ColumnGridCellPanel();

            var textEdit = new TextBox
            {
                BorderThickness = new Thickness(0),
                CornerRadius = new CornerRadius(0),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Height = 20,
                SelectionBrush = ResourceHelper.GetSolidBrushByKey("TextSelectionBackgroundBrush"),
                CornerRadiusFocusedBorder = new CornerRadius(0),
                IsReadOnly = isReadOnly
            };

            // Two-way with PropertyChanged so BindValue follows each keystroke;
            // ValidatesOnDataErrors together with the rule below lets the editor show a validation
            // error while the user types.
            var binding = new Binding
            {
                Source = content,
                Path = new PropertyPath("BindValue"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                ValidatesOnDataErrors = true,
            };

            // The rule receives the same layer list, target object and file kind as
            // ValidateNewLayerName, so the on-screen error and the commit check in the handlers
            // judge names by the same inputs.
            var rule = new LayerNameValidationRule
            {
                ExistingLayers = layers,
                TargetLayerObject = layer,
                TargetFileKind = fileKind,
                Repository = repository
            };

            binding.ValidationRules.Add(rule);
            textEdit.SetBinding(TextBox.TextProperty, binding);
            // Tag holds the last accepted name. The LostFocus handler restores it when the typed
            // name is rejected, and UpdateCellValue refreshes it when names are regenerated.
            textEdit.Tag = content.BindValue;

            textEdit.TextChanged += tceh;

            var textBox = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis
            };

            textBox.SetBinding(TextBlock.TextProperty, new Binding
            {
                Source = content,
                Path = new PropertyPath("BindValue")
            });

            // Switching happens on the TextBlock so the grid shows plain text until the user
            // clicks. Focus is requested at Background priority so it runs after the TextBox has
            // become visible and been laid out; focusing a hidden element straight away would have
            // no effect.
            textBox.MouseDown += (s, e) =>
            {
                textBox.Visibility = Visibility.Hidden;
                textEdit.Visibility = Visibility.Visible;

                textBox.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => textEdit.Focus()));
            };

            // Leaving the editor always returns to read mode. A name that collides with another
            // file name is replaced by the saved Tag value, and UpdateTarget then pushes BindValue
            // back into the TextBox so the rejected text does not stay in the hidden editor.
            textEdit.LostFocus += (s, e) =>
            {
                textBox.Visibility = Visibility.Visible;
                textEdit.Visibility = Visibility.Hidden;

                if(!TreeListDataHelper.ValidateNewLayerName(repository, repository.GetBoard(), layer, fileKind, layers, textEdit.Text))
                {
                    content.BindValue = textEdit.Tag;
                }

                var bexpr = textEdit.GetBindingExpression(TextBox.TextProperty);
                bexpr.UpdateTarget();
            };

            result.Children.Add(textEdit);
            result.Children.Add(textBox);

            // The editor starts hidden; the panel first shows the TextBlock, and only a mouse
            // click reveals the editor.
            textEdit.Visibility = Visibility.Hidden;
            return result;
        }

        /// <summary>
        /// Reverse lookup from a display name to its group by scanning every enum value, so each
        /// value must have an entry in `categories`. Names that match none of them, such as the
        /// drill subcategory captions, fall back to lgtOtherLayers.
        /// </summary>
        private static TLayerGroupType GetLayerGroupByCategory(string category)
        {
            foreach (TLayerGroupType categoryType in Enum.GetValues(typeof(TLayerGroupType)))
            {
                if (categories[(int)categoryType] == category)
                {
                    return categoryType;
                }
            }

            return TLayerGroupType.lgtOtherLayers;
        }

        /// <summary>
        /// Maps the dialog's group enum onto the output library's enum used for mechanical-layer
        /// assignments. The three drill groups collapse onto one shared value, and any value
        /// without a case here, for example lgtViaStructures or lgtAll, falls into the default.
        /// </summary>
        private static RT_GerberOutputs.TLayerGroupType ConvertGroupType(TLayerGroupType item)
        {
            switch (item)
            {
                case TLayerGroupType.lgtOtherLayers:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_OTHER_LAYERS;
                case TLayerGroupType.lgtPasteMask:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_PASTE_MASK;
                case TLayerGroupType.lgtBoardOutline:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_BOARD_OUTLINE;
                case TLayerGroupType.lgtCopperLayers:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_COPPER_LAYERS;
                case TLayerGroupType.lgtCustomLayers:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_CUSTOM_LAYERS;
                case TLayerGroupType.lgtDrillDrawing:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_DRILL_AND_DRILL_GUIDE;
                case TLayerGroupType.lgtDrillGuide:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_DRILL_AND_DRILL_GUIDE;
                case TLayerGroupType.lgtDrills:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_DRILL_AND_DRILL_GUIDE;
                case TLayerGroupType.lgtMechanicalLayers:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_MECHANICAL_LAYERS;
                case TLayerGroupType.lgtSilkscreen:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_SILKSCREEN;
                case TLayerGroupType.lgtSolderMask:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_SOLDER_MASK;
                default:
                    return RT_GerberOutputs.TLayerGroupType.KLGT_BOARD_OUTLINE;
            };
        }

        /// <summary>
        /// The first matching predicate wins, so the order matters. Keep-out and coverlay-outline
        /// layers are tested before IsMechanicalLayer and therefore land in Other layers even if
        /// they also count as mechanical. Mechanical layers are then split into via-structure and
        /// ordinary mechanical groups according to their mechanical layer kind on the board.
        /// Anything unmatched also goes to Other layers.
        /// </summary>
        private static TLayerGroupType GetLayerGroupByLayer(V7_Layer layerObject, IPCB_Board board)
        {
            if (layerObject.IsBackGroundLayer())
                return TLayerGroupType.lgtBoardOutline;
            else if (layerObject.IsElectricalLayer())
                return TLayerGroupType.lgtCopperLayers;
            else if (layerObject.IsOverlayLayer())
                return TLayerGroupType.lgtSilkscreen;
            else if (layerObject.IsSolderMaskLayer())
                return TLayerGroupType.lgtSolderMask;
            else if (layerObject.IsPasteMaskLayer())
                return TLayerGroupType.lgtPasteMask;
            else if (layerObject.IsDrillLayer())
                return TLayerGroupType.lgtDrills; 
            else if (layerObject.IsKeepOutLayer()
                || layerObject.IsCoverlayOutlineBottomLayer()
                || layerObject.IsCoverlayOutlineLayer()
                || layerObject.IsCoverlayOutlineTopLayer())
                return TLayerGroupType.lgtOtherLayers;
            else if (layerObject.IsMechanicalLayer())
            {
                if (LayerKindHelper.IsViaStructureKind(LayersHelper.GetMechanicalLayerKind(layerObject, board)))
                {
                    return TLayerGroupType.lgtViaStructures;
                }
                else
                {
                    return TLayerGroupType.lgtMechanicalLayers;
                }
            }
            return TLayerGroupType.lgtOtherLayers;
        }

        /// <summary>
        /// Builds the cells of a category row: c1 file-name column, c2 title, c3 Plot, c4 Mirror.
        /// With n additional columns, n placeholder cells are inserted at index 1 and one is then
        /// removed so that Plot lands at CalcPlotColumnIndex(n). Example without mirror, n = 2:
        /// [c1,c2,c3] becomes [c1,a2,a1,c2,c3]; removing index 3-1 = 2 gives [c1,a2,c2,c3], with
        /// Plot at index 3 as required.
        /// </summary>
        private static List<TreeViewControlCell> InitValues(bool addMirrorColumn, IEnumerable<EmbeddedBoardInfo> additionalColumns, object c1, object c2, object c3, object c4)
        {
            var values = addMirrorColumn
                ? new List<TreeViewControlCell>
                    {
                        new TreeViewControlCell { Value = c1, IsFirstCell = true },
                        new TreeViewControlCell { Value = c2 },
                        new TreeViewControlCell { Value = c3 },
                        new TreeViewControlCell { Value = c4, IsLastCell=true }
                    }
                : new List<TreeViewControlCell>
                    {
                        new TreeViewControlCell { Value = c1, IsFirstCell = true },
                        new TreeViewControlCell { Value = c2 },
                        new TreeViewControlCell { Value = c3, IsLastCell=true }
                    };

            if (additionalColumns != null && additionalColumns.Any())
            {
                foreach (var info in additionalColumns)
                    values.Insert(1, new TreeViewControlCell { Value = info?.ColumnName });

                values.RemoveAt(CalcPlotColumnIndex(additionalColumns.Count()) - 1);
            }

            return values;
        }

        /// <summary>
        /// Recomputes each category's Plot (and, if requested, Mirror) checkbox from its children:
        /// true when every child is checked, false when every child is unchecked, null otherwise.
        /// Every row in `treeView` is cast to TreeViewControlCategory, so only category rows may be
        /// passed at this level. Subcategories are refreshed first, by recursion, so their own
        /// checkbox is current before the parent reads it.
        /// </summary>
        public static void UpdateCategoriesState(bool hasMirrorColumn, IEnumerable<TreeViewControlRow> treeView, int additionalColumnsCount = 0)
        {
            if (isUpdating)
                return;

            var colIndex = CalcPlotColumnIndex(additionalColumnsCount);
            var colMirrorIndex = CalcMirrorColumnIndex(additionalColumnsCount);

            // Without a mirror column the index is set to -1; every use of it is guarded by
            // `hasMirrorColumn`, so it is never dereferenced.
            if (!hasMirrorColumn)
                colMirrorIndex = -1;

            foreach (TreeViewControlCategory category in treeView)
            {
                // `target*` tracks "all children checked" and `state*` tracks "all children
                // unchecked"; both start true and can only become false or null as children are
                // folded in.
                bool? targetValue = true;
                bool? targetMirrorValue = true;

                bool? stateValue = true;
                bool? stateMirrorValue = true;

                if (category.Children != null)
                {
                    foreach (var item in category.Children)
                    {
                        if (item is TreeViewControlCategory)
                        {
                            var subCategory = item as TreeViewControlCategory;
                            // The recursion passes `false` for the mirror flag, so only the Plot
                            // box of a subcategory is recomputed here, from its own children.
                            UpdateCategoriesState(false, new[] { subCategory }, additionalColumnsCount);
                        }

                        if (hasMirrorColumn)
                        {
                            // Check mirror checkbox state.
                            var mirrorValue = (item.Values[colMirrorIndex].Value as Melnotro.Controls.Wpf.CheckBox)?.IsChecked;
                            // Fold step: while the running value is true it takes the child's
                            // value; once it is false it stays false; once it is null it only
                            // moves to false or null. Example with children true, false: true ->
                            // true -> false. With true, null: true -> null.
                            targetMirrorValue = targetMirrorValue == true || (targetMirrorValue == null && mirrorValue != true) ? mirrorValue : targetMirrorValue;
                            var topLevelMirrorValue = stateMirrorValue;
                            var mirrorCheckedState = (item.Values[colMirrorIndex].Value as Melnotro.Controls.Wpf.CheckBox)?.IsChecked;
                            var notCheckedValue = mirrorCheckedState == null ? null : (bool?)(!mirrorCheckedState.Value);
                            // Same fold applied to the negated child state, so `stateMirrorValue`
                            // ends true only when every mirror box is unchecked. A cell that is
                            // not a checkbox yields null and makes the result indeterminate.
                            stateMirrorValue = topLevelMirrorValue == true || (topLevelMirrorValue == null && notCheckedValue != true) ? notCheckedValue : topLevelMirrorValue;
                        }

                        // Checkboxes logic.
                        var value = (item.Values[colIndex].Value as Melnotro.Controls.Wpf.CheckBox)?.IsChecked;
                        // Identical fold over the Plot column. Example: children [false, false]
                        // give target false and state true, so the category box becomes false;
                        // [true, false] give false and false, so the category box becomes null.
                        targetValue = targetValue == true || (targetValue == null && value != true) ? value : targetValue;
                        var topLevelValue = stateValue;
                        var checkedState = (item.Values[colIndex].Value as Melnotro.Controls.Wpf.CheckBox)?.IsChecked;
                        var notChecked = checkedState == null ? null : (bool?)(!checkedState.Value);
                        stateValue = topLevelValue == true || (topLevelValue == null && notChecked != true) ? notChecked : topLevelValue;

                    }

                    // Categories with no children keep their current checkbox value, because there
                    // is nothing to derive it from.
                    if (category.Children.Count > 0)
                    {
                        if(hasMirrorColumn)
                        {
                            var cbMirror = ((TreeViewControlRow)category).Values[colMirrorIndex].Value as Melnotro.Controls.Wpf.CheckBox;
                            cbMirror.IsChecked = targetMirrorValue == true ? true : stateMirrorValue == true ? false : (bool?)null;
                        }

                        var cb = ((TreeViewControlRow)category).Values[colIndex].Value as Melnotro.Controls.Wpf.CheckBox;
                        cb.IsChecked = targetValue == true ? true : stateValue == true ? false : (bool?)null;
                    }
                }
            }
        }

        /// <summary>
        /// Pushes a checkbox value down to every row of one category (and recursively its
        /// subcategories) in column `colIndex`. Setting IsChecked fires each row's own handler,
        /// which writes the repository; `isUpdating` keeps those handlers from recomputing parent
        /// states along the way. With `setStateByUsed`, the value is chosen per row from whether
        /// the layer or drill pair is actually used on the board, rather than from `newSate`.
        /// </summary>
        private static void UpdateCategoryChildren(IGerberSettingsRepository repository, IEnumerable<TreeViewControlRow> treeView, string targetCategory, bool? newSate, bool setStateByUsed, int colIndex)
        {
            try
            {
                isUpdating = true;
                // Categories are matched by display name, so `targetCategory` must be one of the
                // names stored in the rows' Category property.
                var category = treeView.FirstOrDefault(n => (n as TreeViewControlCategory)?.Category == targetCategory) as TreeViewControlCategory;

                if (category == null)
                    return;
                
                if (category.Children == null)
                    return;

                foreach (var row in category.Children)
                {
                    var subCategory = row as TreeViewControlCategory;
                    if (subCategory != null)
                    {
                        // Subcategory rows are filled first, and the subcategory row itself is
                        // then set below like any other child.
                        UpdateCategoryChildren(repository, new[] { subCategory }, subCategory.Category, newSate, setStateByUsed, colIndex);
                    }

                    if (setStateByUsed)
                    {
                        // Tag holds a TGerberFileKind only on drill-drawing, drill-guide,
                        // drill-subcategory and board-outline categories; other categories have no
                        // such tag and use the layer branch below.
                        var fileKind = category.Tag as TGerberFileKind?;
                        if (fileKind != null && fileKind != TGerberFileKind.KA2_BOARD_OUTLINE)
                        {
                            var board = repository.GetBoard();
                            // Through-hole drill categories ask whether PTH or NPTH holes exist on
                            // the board; other drill kinds ask whether the row's layer pair is
                            // used, which needs `row.Tag` to be an IPCB_DrillLayerPair.
                            if (fileKind == TGerberFileKind.KA2_NON_PLATED_DRILLS)
                            {
                                newSate = repository.IsThroughHoleDrillsUsed(board, false);
                            }
                            else if (fileKind == TGerberFileKind.KA2_PLATED_DRILLS)
                            {
                                newSate = repository.IsThroughHoleDrillsUsed(board, true);
                            }
                            else
                            {
                                newSate = repository.IsDrillDrawingLayerPairUsed(board, row.Tag as IPCB_DrillLayerPair);
                            }
                        }
                        else
                        {
                            // categories[0] is the Board outline category, whose single profile
                            // row is always switched on when states are chosen by usage.
                            if (category.Category == categories[0])
                            {
                                newSate = true;
                            }
                            else
                            {
                                // Rows tagged with nothing or with a file kind are not layer rows,
                                // so their checkbox is left untouched in this mode.
                                if (row.Tag == null || row.Tag is TGerberFileKind)
                                    continue;

                                newSate = repository.IsLayerUsed((TV7_Layer)row.Tag);
                            }
                        }
                    }

                    var value = row.Values[colIndex].Value as Melnotro.Controls.Wpf.CheckBox;
                    value.IsChecked = newSate;
                }
            }
            finally
            {
                isUpdating = false;
            }
        }

        #endregion

        #region Apertures

        /// <summary>
        /// Column order is fixed: D-code, shape, usage, X/Y size, hole size, X/Y offset, rotation
        /// and hole type. PopulateTreeViewApertures reads the converters at indexes 1, 2 and 9
        /// directly, so those three columns must keep their converters and positions.
        /// </summary>
        public static ObservableCollection<TreeViewControlColumn> PopulateTreeViewApertureColumns()
        {
            return new ObservableCollection<TreeViewControlColumn>
            {
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesDcode, IsFirstColumn = true },
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesShape, Converter = new ShapeToStringConverter() },
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesUsage, Converter = new UsageToStringConverter() },
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesXSize },
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesYSize },
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesHoleSize },
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesXOffset },
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesYOffset },
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesRotation },
                new TreeViewControlColumn { Header = Resource.FabricationDialog_AperturesHoleType, Converter = new HoleTypeToStringConverter(), IsLastColumn=true }
            };
        }

        /// <summary>
        /// Creates one row per aperture with a non-negative D-code. Each cell keeps the raw value
        /// for sorting or editing, and the enum-like columns also carry a text DisplayValue
        /// produced by the column's converter with the invariant culture. Apertures that are null
        /// or have a negative D-code are skipped and do not count towards the minimum row count.
        /// </summary>
        public static ObservableCollection<TreeViewControlRow> PopulateTreeViewApertures(ObservableCollection<TreeViewControlColumn> columns, IGerberSettingsRepository repository)
        {
            var result = new ObservableCollection<TreeViewControlRow>();

            var count = repository.GetApertureInfoCount();
            var validCount = 0;

            for (var i = 0; i < count; i++)
            {
                var aperturesData = i < count ? repository.GetApertureInfo(i) : null;
                       
                if (aperturesData == null)
                    continue;

                int dcode = aperturesData.GetState_DCode();
                if (dcode >= 0)
                {
                    validCount++;

                    result.Add(new TreeViewControlRow
                    {
                        Tag = aperturesData,
                        Values = new List<TreeViewControlCell>
                        {
                            new TreeViewControlCell { Value = dcode, IsFirstCell = true },
                            new TreeViewControlCell { Value = aperturesData.GetState_Shape(), DisplayValue = columns[1].Converter.Convert(aperturesData.GetState_Shape(), typeof(string), null, CultureInfo.InvariantCulture) },
                            new TreeViewControlCell { Value = aperturesData.GetState_Usage(), DisplayValue = columns[2].Converter.Convert(aperturesData.GetState_Usage(), typeof(string), null, CultureInfo.InvariantCulture) },
                            new TreeViewControlCell { Value = aperturesData.GetState_XSize() },
                            new TreeViewControlCell { Value = aperturesData.GetState_YSize() },
                            new TreeViewControlCell { Value = aperturesData.GetState_HoleSize() },
                            new TreeViewControlCell { Value = aperturesData.GetState_XOffSet() },
                            new TreeViewControlCell { Value = aperturesData.GetState_YOffSet() },
                            new TreeViewControlCell { Value = aperturesData.GetState_Angle() },
                            new TreeViewControlCell { Value = aperturesData.GetState_HoleType(), DisplayValue = columns[9].Converter.Convert(aperturesData.GetState_HoleType(), typeof(string), null, CultureInfo.InvariantCulture), IsLastCell=true }
                        }
                    });
                }
            }

            // Pads the grid to MinRowCount rows with empty, untagged rows. Example: 1 valid
            // aperture gives 2 blank rows; 5 valid apertures make the bound negative, so no rows
            // are added.
            for (var i = 0; i < (TreeListDataHelper.MinRowCount - validCount); i++)
            {
                result.Add(new TreeViewControlRow
                {
                    Tag = null,
                    Values = new List<TreeViewControlCell>
                    {
                        new TreeViewControlCell {        IsFirstCell = true },
                        new TreeViewControlCell(),
                        new TreeViewControlCell(),
                        new TreeViewControlCell(),
                        new TreeViewControlCell(),
                        new TreeViewControlCell(),
                        new TreeViewControlCell(),
                        new TreeViewControlCell(),
                        new TreeViewControlCell(),
                        new TreeViewControlCell { IsLastCell=true }
                    }
                });
            }
            return result;
        }

        #endregion

        #region CategoryData

        /// <summary>
        /// Two-column grid: a stretching text column showing the category's assigned mechanical
        /// layers, and an auto-width "..." button that runs `categoryCommand` to open the
        /// mechanical layer selector for this plot.
        /// </summary>
        private static object CreateCategoryTitle(TreeViewControlCategory dataObject, ICommand categoryCommand)
        {
            var result = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { } }
            };

            result.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var title = new TextBlock();
            // The text is bound to CategoryLayersString on the category object instead of being
            // copied, so the assignment made after the selector dialog is read through this
            // binding.
            BindingOperations.SetBinding(title, TextBlock.TextProperty, new Binding("CategoryLayersString") { Source = dataObject });

            var showDlgButton = new Button
            {
                Content = Common.Dialogs.Properties.Resources.ThreeDots,
                Width = 30,
                Margin = new Thickness(0, 0, 2, 4),
                Background = Brushes.Transparent,
                BorderBrush = Brushes.Transparent,
                Padding = new Thickness(0),
                BorderThickness = new Thickness(0),
                Command = categoryCommand,
                ToolTip = Resource.FabricationDialog_AddMechanicalLayersToThisPlot

            };

            showDlgButton.SetValue(Grid.ColumnProperty, 1);

            result.Children.Add(title);
            result.Children.Add(showDlgButton);

            return result;
        }

        /// <summary>
        /// Same layout as CreateCategoryTitle, but with fixed header text and a tooltip for adding
        /// mechanical layers to all plots; the negative right margin pulls the button towards the
        /// column edge.
        /// </summary>
        private static object CreateHeaderTitle(string header, ICommand categoryCommand)
        {
            var result = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { } }
            };

            result.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var title = new TextBlock();
            title.Text = header;

            var showDlgButton = new Button
            {
                Content = Common.Dialogs.Properties.Resources.ThreeDots,
                Width = 30,
                Margin = new Thickness(0, 0, -6, 4),
                Background = Brushes.Transparent,
                BorderBrush = Brushes.Transparent,
                Padding = new Thickness(0),
                BorderThickness = new Thickness(0),
                Command = categoryCommand,
                ToolTip = Resource.FabricationDialog_AddMechanicalLayersToAllPlots
            };

            showDlgButton.SetValue(Grid.ColumnProperty, 1);

            result.Children.Add(title);
            result.Children.Add(showDlgButton);

            return result;
        }

        /// <summary>
        /// Default positions of the Plot and Mirror columns when there is at most one descriptive
        /// column between the file name and Plot.
        /// </summary>
        private const int PlotColumnIndex = 2;
        private const int MirrorColumnIndex = 3;

        /// <summary>
        /// Every extra additional column beyond the first shifts Plot one place to the right.
        /// Example: 0 or 1 additional columns give 2; 3 additional columns give 2 + 2 = 4.
        /// </summary>
        public static int CalcPlotColumnIndex(int additionalColumnsCount)
        {
            return PlotColumnIndex + (additionalColumnsCount > 0 ? additionalColumnsCount - 1 : 0);
        }

        /// <summary>
        /// Mirror always sits right after Plot: 3 with at most one additional column, 5 with three.
        /// </summary>
        public static int CalcMirrorColumnIndex(int additionalColumnsCount)
        {
            return MirrorColumnIndex + (additionalColumnsCount > 0 ? additionalColumnsCount - 1 : 0);
        }

        /// <summary>
        /// Creates one category row. Its "..." title opens the mechanical-layer selector for the
        /// group derived from the category name. Its Plot and Mirror checkboxes start indeterminate
        /// and, when toggled, push their value to every child found under `categoryName` in `res`.
        /// `res` must be the collection that will contain this category, or the lookup in
        /// UpdateCategoryChildren finds nothing.
        /// </summary>
        private static TreeViewControlCategory CreateTreeViewControlCategory(
            string categoryName,
            bool addMirrorColumn,
            IEnumerable<EmbeddedBoardInfo> additionalColumns,
            IGerberSettingsRepository repository,
            int additionalColumnsCount,
            IEnumerable<TreeViewControlRow> res,
            TLayerGroupType groupType)
        {
            // Derived from the name rather than from `groupType`, so drill subcategories, whose
            // names are not in `categories`, resolve to lgtOtherLayers here.
            TLayerGroupType mechanicalGroup = GetLayerGroupByCategory(categoryName);

            var itemCategoryData = new TreeViewControlCategory();

            var categoryTitle = CreateCategoryTitle(itemCategoryData, new SimpleCommand(() => { ShowMechanicalLayerSelectorDialog(repository, mechanicalGroup, itemCategoryData); }));
            // Groups that cannot take mechanical layers get no title widget at all, so no "..."
            // button is shown for them.
            if (ShoudSkipTLayerGroupType(groupType))
            {
                categoryTitle = null;
            }

            itemCategoryData.Category = categoryName;
            itemCategoryData.CategoryLayersString = GetMechanicalLayersString(mechanicalGroup, repository);
            itemCategoryData.Children = null;
            // Additional columns get placeholder cells with empty names, so the category row shows
            // nothing under those headers except the title cell that InitValues places last among
            // them.
            itemCategoryData.Values = InitValues(
                addMirrorColumn,
                additionalColumns?.Select(info => new EmbeddedBoardInfo() { ColumnName = "" }).ToList(),
                categoryName,
                categoryTitle,
                CreateCheckedContent(null, (s, e) => UpdateCategoryChildren(repository, res, categoryName, ((CheckBox)s).IsChecked, false, CalcPlotColumnIndex(additionalColumnsCount))),
                CreateCheckedContent(null, (s, e) => UpdateCategoryChildren(repository, res, categoryName, ((CheckBox)s).IsChecked, false, CalcMirrorColumnIndex(additionalColumnsCount))));

            return itemCategoryData;
        }

        /// <summary>
        /// Collects the names of mechanical layers assigned to `mechanicalGroup` by running the
        /// selector row builder with no view model and keeping only its name list. The names are
        /// deduplicated, sorted ordinally by default string order and joined with ", ". Example:
        /// ["Mech 2", "Mech 1"] gives "Mech 1, Mech 2"; no assigned layers give an empty string.
        /// </summary>
        private static string GetMechanicalLayersString( TLayerGroupType mechanicalGroup, IGerberSettingsRepository repository)
        {
            List<string> added = new List<string>();
            IPCB_LayerSet ret;
            PopulateLayerSelectorTreeViewControlData(repository, null, mechanicalGroup, out ret, added);

            List<string> present = new List<string>();

            return present.Concat(added)
                .Distinct()
                .OrderBy(s => s)
                .Aggregate(string.Empty, (current, next) => current == string.Empty ? next : current + ", " + next);
        }

        /// <summary>
        /// Builds the main category tree. First one category per TLayerGroupType is created; then a
        /// row is added for each layer known to the repository, followed by drill drawing/guide
        /// rows, drill subcategories for Gerber X1 only, and the board profile. Empty categories
        /// are removed, and finally parent checkbox states are derived from the children. Default
        /// unique layer names are written back into the repository as a side effect.
        /// </summary>
        public static ObservableItemsCollection<TreeViewControlRow> PopulateTreeViewControlCategoryData(bool addMirrorColumn, IGerberSettingsRepository repository)
        {
            var res = new ObservableItemsCollection<TreeViewControlRow>();
            var board = repository.GetBoard();
            var additionalColumns = repository.GetAdditionalColumns();
            var additionalColumnsCount = additionalColumns.Count();

            // Add Category elements.
            foreach (TLayerGroupType groupType in Enum.GetValues(typeof(TLayerGroupType)))
            {
                var categoryName = categories[(int)groupType];
                res.Add(CreateTreeViewControlCategory(categoryName, addMirrorColumn, additionalColumns, repository, additionalColumnsCount, res, groupType));
            }
            
            // Computed before the rows are built so that each layer row can store and show a name
            // that no other layer already uses; existing repository names are preferred where
            // present.
            var defaultLayerNames = GetDefaultUniqueLayerNames(repository, true);

            repository.PrepareLayerNames();
            // Full list of layer IDs, shared by every text editor and validator so that a name is
            // checked against all layers, not only those shown in the same category.
            var layers = new List<TV7_Layer>();

            for (int i = 0; i < repository.GetLayerNamesCount(); i++)
            {
                layers.Add(repository.GetLayerNamesLayerForItem(i));
            }

            for (int i = 0; i < repository.GetLayerNamesCount(); i++)
            {
                var layerID = repository.GetLayerNamesLayerForItem(i);
                var rowValues = repository.GetLayerNamesForItem(i);

                var layerObject = new V7_Layer(layerID);
                var layerGroup = GetLayerGroupByLayer(layerObject, board);

                // Via-structure layers only appear when IPC-4761 support is enabled; otherwise
                // they are left out of the tree entirely.
                if (layerGroup != TLayerGroupType.lgtViaStructures || OptionsHelper.IsIPC4761Support())
                {
                    var categoryName = categories[(int)layerGroup];
                    var target = res.FirstOrDefault(n => (n as TreeViewControlCategory)?.Category == categoryName) as TreeViewControlCategory;
                    if (target != null)
                    {
                        if (target.Children == null)
                            target.Children = new List<TreeViewControlRow>();

                        var lrow = new TreeViewControlRow { Tag = layerID, Values = new List<TreeViewControlCell>() };

                        string defaultLayerName;
                        // When no unique default could be found for the layer, TryGetValue leaves
                        // `defaultLayerName` null and the cell starts empty, with the repository
                        // name left as it was.
                        if(defaultLayerNames.TryGetValue(layerID, out defaultLayerName))
                        {
                            repository.SetLayerName(layerID, defaultLayerName);
                        }

                        var cell = new TreeViewControlCell();
                        cell.BindValue = defaultLayerName;
                        // Typed names reach the repository only when they clash with no other file
                        // name and keep the current extension. `cell.IsUpdating` is set by
                        // UpdateNames while it rewrites cell text, so regenerated names are not
                        // committed a second time through this handler.
                        cell.Value = CreateTextEdit(repository, layerID, TGerberFileKind.KA2_GERBER_LAYER, layers, cell, (s, e) => 
                        {
                            if (cell.IsUpdating)
                                return;

                            var txtBox = s as TextBox;
                            var name = txtBox.Text;
                            string hint;
                            if (TreeListDataHelper.ValidateNewLayerName(repository, board, layerID, TGerberFileKind.KA2_GERBER_LAYER, layers, name) && TreeListDataHelper.IsValidFileExtension(repository, layerID, TGerberFileKind.KA2_GERBER_LAYER, name, out hint))
                            {
                                repository.SetLayerName(layerID, name);
                            }
                        });
                        cell.IsFirstCell = true;
                        lrow.Values.Add(cell);

                        // With additional columns each one gets its own text, read from the
                        // repository's per-layer name list starting at item 1; otherwise a single
                        // cell shows the board's layer name.
                        if (additionalColumns != null && additionalColumns.Any())
                        {
                            var itemIndex = 1;
                            foreach (var item in additionalColumns)
                            {
                                var text = rowValues.GetItem(itemIndex++);
                                lrow.Values.Add(new TreeViewControlCell { Value = text });
                            }
                        }
                        else
                            lrow.Values.Add(new TreeViewControlCell { Value = board.LayerName(layerID) });

                        // Plot toggles write straight to the repository, then recompute parent
                        // states so the category checkbox follows its children.
                        bool plotState = repository.GetLayerPlot(layerID);
                        lrow.Values.Add(new TreeViewControlCell { Value = CreateCheckedContent(plotState, (s,e) => 
                        {
                            var newState = ((CheckBox)s).IsChecked.GetValueOrDefault();
                            repository.SetLayerPlot(layerID, newState);
                            UpdateCategoriesState(addMirrorColumn, res, additionalColumnsCount);
                        }) });

                        if (addMirrorColumn)
                        {
                            bool mirrorState = repository.GetLayerMirror(layerID);
                            // Mirror toggles are stored per layer and recomputed with the mirror
                            // flag forced to true, since a mirror cell only exists when the column
                            // is present.
                            lrow.Values.Add(new TreeViewControlCell { Value = CreateCheckedContent(mirrorState, (s, e) =>
                            {
                                var newState = ((CheckBox)s).IsChecked.GetValueOrDefault();
                                repository.SetLayerMirror(layerID, newState);
                                UpdateCategoriesState(true, res, additionalColumnsCount);
                            }), IsLastCell=true });
                        }

                        target.Children.Add(lrow);
                    }
                }
            }

            // The order of these calls matters: drill categories get their children before
            // RemoveEmptyCategories runs, and PopulateBoardProfile replaces any Children list of
            // the Board outline category with its own single row.
            PopulateDrillDrawingAndDrillGuide(addMirrorColumn, repository, res, board, additionalColumns, layers, additionalColumnsCount);

            // Drill subcategories (PTH, NPTH, blind/buried, micro-via, back-drill) are only built
            // for Gerber X1 output; with other versions the Drills category keeps only what the
            // layer loop put there.
            if (repository.GetGerberVersion() == TGerberVersion.gvX1)
            {
                PopulateDrillSubcategories(addMirrorColumn, repository, res, board, additionalColumns, layers, additionalColumnsCount);
            }
            PopulateBoardProfile(addMirrorColumn, repository, res, board, additionalColumns, layers, additionalColumnsCount);

            RemoveEmptyCategories(res);
            UpdateCategoriesState(addMirrorColumn, res, additionalColumnsCount);
            return res;
        }

        /// <summary>
        /// Adds the single board-profile row under the Board outline category. Its file name is
        /// regenerated from the output template with no counter and saved to the repository every
        /// time the tree is built. The name editor is read-only, and the mirror setting is stored
        /// through the drill-mirror setting keyed by KA2_BOARD_OUTLINE.
        /// </summary>
        private static void PopulateBoardProfile(bool addMirrorColumn, IGerberSettingsRepository repository, ObservableItemsCollection<TreeViewControlRow> res, IPCB_Board board, IEnumerable<EmbeddedBoardInfo> additionalColumns, List<TV7_Layer> layers, int additionalColumnsCount)
        {
            TreeViewControlRow row = new TreeViewControlRow()
            {
                Values = new List<TreeViewControlCell>()
            };

            V7_Layer layerV7 = new V7_Layer();
            TGerberFileKind fileKind = TGerberFileKind.KA2_BOARD_OUTLINE;
            
            bool boardProfileMirrorState = repository.GetPlotDrillMirror(fileKind);

            // A counter of -1 asks for a name without a numeric suffix; the same call in
            // UpdateNames regenerates this name whenever names are refreshed.
            var name = LayersHelper.GetTargetFileName(board, repository.GetOutputFileNameTemplate(), additionalColumns, layerV7, repository.GetOutputFormat(), -1, fileKind);
            repository.SetPlotBoardProfileFileName(name);

            var cell = new TreeViewControlCell();
            cell.BindValue = name;
            cell.Value = CreateTextEdit(repository, layerV7.Data, TGerberFileKind.KA2_BOARD_OUTLINE, layers, cell, (s, e) => 
            {
                if (cell.IsUpdating)
                    return;

                var val = ((TextBox)s).Text;
                string hint;
                if (TreeListDataHelper.ValidateNewLayerName(repository, board, layerV7, fileKind, layers, val) && TreeListDataHelper.IsValidFileExtension(repository, layerV7, fileKind, val, out hint))
                {
                    repository.SetPlotBoardProfileFileName(val);
                }
            },
            true);

            cell.IsFirstCell = true;
            row.Values.Add(cell);

            bool boardProfileState = repository.GetPlotBoardProfile();
            var rowName = Melnotro.Common.Dialogs.Properties.Resources.TreeListDataHelper_PopulateBoardProfile_Gerber_Board_Profile;

            // Each additional column shows the same "Gerber board profile" caption, so the row
            // lines up with the category header columns.
            if (additionalColumns != null && additionalColumnsCount > 0)
            {
                foreach (var item in additionalColumns)
                {
                    row.Values.Add(new TreeViewControlCell { Value = rowName });
                }
            }
            else
            {
                row.Values.Add(new TreeViewControlCell { Value = rowName });
            }

            row.Values.Add(new TreeViewControlCell
            {
                Value = CreateCheckedContent(boardProfileState, (s, e) =>
                {
                    var newState = ((CheckBox)s).IsChecked.GetValueOrDefault();
                    repository.SetPlotBoardProfile(newState);
                    UpdateCategoriesState(addMirrorColumn, res, additionalColumnsCount);
                })
                , IsLastCell = true
            });

            if (addMirrorColumn)
            {
                row.Values.Add(new TreeViewControlCell
                {
                    Value = CreateCheckedContent(boardProfileMirrorState, (s, e) =>
                    {
                        var newState = ((CheckBox)s).IsChecked.GetValueOrDefault();
                        repository.SetPlotDrillMirror(fileKind, newState);
                        UpdateCategoriesState(true, res, additionalColumnsCount);
                    })
                    , IsLastCell = true
                });
            }

            // The Board outline category was created in the main loop and is assumed to exist
            // here. Tagging it with KA2_BOARD_OUTLINE lets UpdateNames regenerate the untagged
            // profile row and makes UpdateCategoryChildren treat it as always used.
            var target = res.FirstOrDefault(r => (r as TreeViewControlCategory)?.Category == categories[(int)TLayerGroupType.lgtBoardOutline]) as TreeViewControlCategory;
            target.Tag = TGerberFileKind.KA2_BOARD_OUTLINE;
            target.Children = new List<TreeViewControlRow>();
            target.Children.Add(row);
        }

        /// <summary>
        /// Fills the Drills category with one subcategory per DrillFileKinds value. PTH and NPTH
        /// each get one fixed top-to-bottom row with a read-only name. The other kinds get one row
        /// per matching drill layer pair and are added only if at least one pair matched. Each
        /// subcategory is tagged with its TGerberFileKind, which UpdateCategoryChildren and
        /// UpdateNames rely on.
        /// </summary>
        private static void PopulateDrillSubcategories(bool addMirrorColumn, IGerberSettingsRepository repository, ObservableItemsCollection<TreeViewControlRow> res, IPCB_Board board, IEnumerable<EmbeddedBoardInfo> additionalColumns, List<TV7_Layer> layers, int additionalColumnsCount)
        {
            string drillsCategoryName = categories[(int)TLayerGroupType.lgtDrills];
            var drills = res.FirstOrDefault(n => (n as TreeViewControlCategory)?.Category == drillsCategoryName) as TreeViewControlCategory;

            // Child rows and subcategories are shifted 17 units to the right so the extra nesting
            // level is visible in the grid.
            Thickness leftCorrection = new Thickness(17, 0, 0, 0);
            drills.AdditionalMargin = leftCorrection;

            if (drills.Children == null)
                drills.Children = new List<TreeViewControlRow>();

            var layerPairs = repository.GetDrillPairs();
            foreach (DrillFileKinds drillFileIndex in Enum.GetValues(typeof(DrillFileKinds)))
            {
                var filesKinds = subCategories[(int)drillFileIndex];
                // lgtDrillDrawing is passed only to make ShoudSkipTLayerGroupType suppress the
                // "..." title button for drill subcategories.
                var treeViewControlCategory = CreateTreeViewControlCategory(filesKinds, addMirrorColumn, additionalColumns, repository, additionalColumnsCount, drills.Children, TLayerGroupType.lgtDrillDrawing);

                // Every DrillFileKinds value has a case below, so this initial value only remains
                // if the enum gains a member that is not handled here.
                var gerberFileKind = TGerberFileKind.KA2_GERBER_LAYER;

                switch(drillFileIndex)
                {
                    case DrillFileKinds.gfkPTH:
                        gerberFileKind = TGerberFileKind.KA2_PLATED_DRILLS;
                        break;

                    case DrillFileKinds.gfkNPTH:
                        gerberFileKind = TGerberFileKind.KA2_NON_PLATED_DRILLS;
                        break;

                    case DrillFileKinds.gfkBackDrills:
                        gerberFileKind = TGerberFileKind.KA2_BACK_DRILLS_HOLES;
                        break;

                    case DrillFileKinds.gfkBlindViaHoles:
                        gerberFileKind = TGerberFileKind.KA2_BLIND_VIA_INSIDE_HOLES;
                        break;

                    case DrillFileKinds.gfkMicroVias:
                        gerberFileKind = TGerberFileKind.KA2_MICRO_VIA_HOLE;
                        break;
                }

                treeViewControlCategory.Tag = gerberFileKind;
                treeViewControlCategory.LeftCorrection = leftCorrection;

                // The mirror setting is one value per file kind: every row of this subcategory
                // gets its own checkbox, but all of them read and write the same repository entry
                // through `onMirrorChanged`.
                var mirrorState = repository.GetPlotDrillMirror(gerberFileKind);
                RoutedEventHandler onMirrorChanged = (s, e) =>
                {
                    var newState = ((CheckBox)s).IsChecked.GetValueOrDefault();
                    repository.SetPlotDrillMirror(gerberFileKind, newState);
                    UpdateCategoriesState(true, res, additionalColumnsCount);
                };

                // Plated and non-plated through-hole drills always span the full stack, so their
                // row is keyed by the fixed bottom/top pair with the default pair type instead of
                // the board's layer pairs.
                if(drillFileIndex == DrillFileKinds.gfkNPTH || drillFileIndex == DrillFileKinds.gfkPTH)
                {
                    var row = new TreeViewControlRow { LeftCorrection = leftCorrection, Values = new List<TreeViewControlCell>() };

                    V7_Layer layerV7 = new V7_Layer();

                    var layerId1 = V7_Layer.V6ToV7(TV6_Layer.eBottomLayer);
                    var layerId2 = V7_Layer.V6ToV7(TV6_Layer.eTopLayer);

                    // Reads whether this through-hole file is enabled, using the same
                    // bottom/top/default key that the Plot handler below writes.
                    var enabled = repository.GetPlotDrill(gerberFileKind, layerId1, layerId2, TDrillLayerPairType.dpDefault);

                    // Built from a default layer object with no counter; unlike pair rows, this
                    // name is not saved to the repository until the user types one or UpdateNames
                    // runs.
                    var name = LayersHelper.GetTargetFileName(board, repository.GetOutputFileNameTemplate(), additionalColumns, layerV7, repository.GetOutputFormat(), -1, gerberFileKind);

                    var cell = new TreeViewControlCell();
                    cell.BindValue = name;
                    cell.Value = CreateTextEdit(repository, layerV7.Data, gerberFileKind, layers, cell, (s, e) =>
                                                {
                                                    if (cell.IsUpdating)
                                                        return;

                                                    var val = ((TextBox)s).Text;
                                                    string hint;
                                                    if (TreeListDataHelper.ValidateNewLayerName(repository, board, layerV7, gerberFileKind, layers, val) && TreeListDataHelper.IsValidFileExtension(repository, layerV7, gerberFileKind, val, out hint))
                                                    {
                                                        repository.SetPlotDrillFileName(gerberFileKind, layerId1, layerId2, TDrillLayerPairType.dpDefault, val);
                                                    }
                                                },
                                                true);
                    cell.IsFirstCell = true;

                    row.Values.Add(cell);

                    var rowName = GetLayerPairName(layerId1, layerId2, board, TDrillLayerPairType.dpDefault);

                    if (additionalColumns != null && additionalColumnsCount > 0)
                    {
                        foreach (var item in additionalColumns)
                        {
                            row.Values.Add(new TreeViewControlCell { Value = rowName });
                        }
                    }
                    else
                    {
                        row.Values.Add(new TreeViewControlCell { Value = rowName });
                    }

                    row.Values.Add(new TreeViewControlCell
                    {
                        Value = CreateCheckedContent(enabled, (s, e) =>
                        {
                            var newState = ((CheckBox)s).IsChecked.GetValueOrDefault();
                            repository.SetPlotDrill(gerberFileKind, layerId1, layerId2, TDrillLayerPairType.dpDefault, newState);
                            UpdateCategoriesState(addMirrorColumn, res, additionalColumnsCount);
                        })
                        , IsLastCell = true
                    });

                    if (addMirrorColumn)
                    {
                        row.Values.Add(new TreeViewControlCell { Value = CreateCheckedContent(mirrorState, onMirrorChanged), IsLastCell = true });
                    }

                    treeViewControlCategory.Children = new List<TreeViewControlRow>();
                    treeViewControlCategory.Children.Add(row);
                    drills.Children.Add(treeViewControlCategory);
                }
                else
                {
                    // For each layer pair, keep only the pairs that belong to this file kind; the
                    // three filters below are mutually exclusive by drill kind.
                    foreach (var layerPair in layerPairs)
                    {
                        var layerId1 = V7_Layer.V6ToV7(layerPair.GetState_LowLayer());
                        var layerId2 = V7_Layer.V6ToV7(layerPair.GetState_HighLayer());
                        var layerObj1 = new V7_Layer(layerId1);
                        var layerObj2 = new V7_Layer(layerId2);

                        // Blind/buried rows take only default-type pairs that do not run from top
                        // to bottom, since a full top-to-bottom pair is a through hole.
                        if (drillFileIndex == DrillFileKinds.gfkBlindViaHoles && (layerPair.GetState_DrillLayerPairType() != TDrillLayerPairType.dpDefault || (layerObj1.IsTopLayer() && layerObj2.IsBottomLayer())))
                            continue;
                    
                        if (drillFileIndex == DrillFileKinds.gfkMicroVias && layerPair.GetState_DrillLayerPairType() != TDrillLayerPairType.dpMicrovia)
                            continue;

                        if (drillFileIndex == DrillFileKinds.gfkBackDrills && layerPair.GetState_DrillLayerPairType() != TDrillLayerPairType.dpBackDrilling)
                            continue;

                        // A layer with no layer value is used only to get the template's base file
                        // name for this file kind; the layer pair goes into the suffix added
                        // below.
                        V7_Layer layerV7Tmp = new V7_Layer(TLayerConstant.eNoLayer);
                        var layer1ID = LayersHelper.GetElectricalLayerNumber(board, layerObj1);
                        var layer2ID = LayersHelper.GetElectricalLayerNumber(board, layerObj2);

                        // The electrical indexes are ordered low then high whatever order the pair
                        // stores them in. Example: a pair between electrical layers 3 and 1 turns
                        // "...x.gbr" into "...x_1_3.gbr". If the base name contains no ".gbr", it
                        // is left as is.
                        var layerIndex1 = Math.Min(layer1ID, layer2ID);
                        var layerIndex2 = Math.Max(layer1ID, layer2ID);
                        
                        var baseName = LayersHelper.GetTargetFileName(board, repository.GetOutputFileNameTemplate(), additionalColumns, layerV7Tmp, repository.GetOutputFormat(), -1, gerberFileKind);
                        baseName = baseName.Replace(".gbr", string.Format("_{0}_{1}.gbr", layerIndex1, layerIndex2));
                        var enabled = repository.GetPlotDrill(gerberFileKind, layerId1, layerId2, layerPair.GetState_DrillLayerPairType());

                        // The generated name and the current enabled state are stored only when
                        // the repository has no name for this pair yet, so names the user edited
                        // earlier are kept.
                        if (string.IsNullOrEmpty(repository.GetPlotDrillFileName(gerberFileKind, layerPair)))
                        {
                            repository.SetPlotDrillFileName(gerberFileKind, layerPair, baseName);
                            repository.SetPlotDrillPair(gerberFileKind, layerPair, enabled);
                        }

                        var rowName = GetLayerPairName(layerPair);

                        var cell = new TreeViewControlCell();
                        cell.BindValue = repository.GetPlotDrillFileName(gerberFileKind, layerPair);
                        cell.Value = CreateTextEdit(repository, layerPair, gerberFileKind, layers, cell, (s, e) =>
                                                    {
                                                        if (cell.IsUpdating)
                                                            return;

                                                        var val = ((TextBox)s).Text;
                                                        string hint;
                                                        if (TreeListDataHelper.ValidateNewLayerName(repository, board, layerPair, gerberFileKind, layers, val) && TreeListDataHelper.IsValidFileExtension(repository, layerPair, gerberFileKind, val, out hint))
                                                        {
                                                            repository.SetPlotDrillFileName(gerberFileKind, layerPair, val);
                                                        }
                                                    });
                        cell.IsFirstCell = true;

                        var row = new TreeViewControlRow { LeftCorrection = leftCorrection, Tag = layerPair, Values = new List<TreeViewControlCell>() };                    
                        row.Values.Add(cell);

                        if (additionalColumns != null && additionalColumnsCount > 0)
                        {
                            foreach (var item in additionalColumns)
                            {
                                row.Values.Add(new TreeViewControlCell { Value = rowName });
                            }
                        }
                        else
                        {
                            row.Values.Add(new TreeViewControlCell { Value = rowName });
                        }

                        row.Values.Add(new TreeViewControlCell
                        {
                            Value = CreateCheckedContent(enabled, (s, e) =>
                            { 
                                var newState = ((CheckBox)s).IsChecked.GetValueOrDefault();
                                // When a pair is switched on, the name currently shown in its cell
                                // is stored again with it, so the enabled entry has a file name
                                // even if the earlier edits were rejected.
                                repository.SetPlotDrillPair(gerberFileKind, layerPair, newState);

                                if (newState)
                                    repository.SetPlotDrillFileName(gerberFileKind, layerPair, cell.BindValue as string);

                                UpdateCategoriesState(addMirrorColumn, res, additionalColumnsCount);
                            })
                            , IsLastCell = true
                        });

                        if (addMirrorColumn)
                        {
                            row.Values.Add(new TreeViewControlCell { Value = CreateCheckedContent(mirrorState, onMirrorChanged), IsLastCell = true });
                        }

                        if (treeViewControlCategory.Children == null)
                            treeViewControlCategory.Children = new List<TreeViewControlRow>();

                        treeViewControlCategory.Children.Add(row);
                    }

                    // A subcategory with no matching pairs never gets a Children list and is not
                    // added, so empty drill kinds are not shown.
                    if (treeViewControlCategory.Children != null)
                    {
                        drills.Children.Add(treeViewControlCategory);
                    }
                }
            }
        }

        /// <summary>
        /// For both Drill drawing and Drill guide, adds one row per drill layer pair under the
        /// matching category, tags the category with its file kind and gives each row a file name.
        /// Both categories were created in the main loop and are assumed to exist. With no layer
        /// pairs, Children stays null and RemoveEmptyCategories later drops the category.
        /// </summary>
        private static void PopulateDrillDrawingAndDrillGuide(bool addMirrorColumn, IGerberSettingsRepository repository, ObservableItemsCollection<TreeViewControlRow> res, IPCB_Board board, IEnumerable<EmbeddedBoardInfo> additionalColumns, List<TV7_Layer> layers, int additionalColumnsCount)                                                                                             
        {
            var layerPairs = repository.GetDrillPairs();

            var categoryLayerGroups = new[] { TLayerGroupType.lgtDrillDrawing, TLayerGroupType.lgtDrillGuide };
            foreach (var categoryLayerGroup in categoryLayerGroups)
            {
                // Numbering restarts for each of the two categories and only advances when a name
                // has to be generated. Example: three pairs where only the second already has a
                // stored name give generated names with counters 1 and 2, for the first and third
                // pair.
                var counter = 1;
                var categoryName = categories[(int)categoryLayerGroup];
                var category = res.FirstOrDefault(n => (n as TreeViewControlCategory)?.Category == categoryName) as TreeViewControlCategory;
                var gerberFileKind = categoryLayerGroup == TLayerGroupType.lgtDrillGuide ? TGerberFileKind.KA2_DRILL_GUIDE : TGerberFileKind.KA2_DRILL_DRAWING;
                category.Tag = gerberFileKind;

                var mirrorState = repository.GetPlotDrillMirror(gerberFileKind);
                RoutedEventHandler onMirrorChanged = (s, e) => 
                { 
                    var newState = ((CheckBox)s).IsChecked.GetValueOrDefault();
                    repository.SetPlotDrillMirror(gerberFileKind, newState);
                    UpdateCategoriesState(true, res, additionalColumnsCount);
                };

                foreach (var layerPair in layerPairs)
                {
                    var layerId1 = V7_Layer.V6ToV7(layerPair.GetState_LowLayer());
                    var layerId2 = V7_Layer.V6ToV7(layerPair.GetState_HighLayer());

                    if (category.Children == null)
                        category.Children = new List<TreeViewControlRow>();

                    var row = new TreeViewControlRow { Tag = layerPair, Values = new List<TreeViewControlCell>() };

                    // The drill guide and drill drawing layers differ only in the layer constant
                    // passed to the file-name template.
                    V7_Layer layerV7 = new V7_Layer(categoryLayerGroup == TLayerGroupType.lgtDrillGuide ? TLayerConstant.eDrillGuideLayer : TLayerConstant.eDrillDrawingLayer);

                    var name = repository.GetPlotDrillFileName(gerberFileKind, layerPair);
                    var layerPairState = repository.GetPlotDrillPair(gerberFileKind, layerPair);

                    if (string.IsNullOrEmpty(name))
                    {
                        name = LayersHelper.GetTargetFileName(board, repository.GetOutputFileNameTemplate(), additionalColumns, layerV7, repository.GetOutputFormat(), counter++, TGerberFileKind.KA2_GERBER_LAYER);
                        repository.SetPlotDrillFileName(gerberFileKind, layerPair, name);
                        // The pair's current state is written together with the new name so that
                        // both settings exist in the repository from the first build on.
                        repository.SetPlotDrillPair(gerberFileKind, layerPair, layerPairState);
                    }

                    var rowName = GetLayerPairName(layerPair);

                    var cell = new TreeViewControlCell();
                    cell.BindValue = name;
                    cell.Value = CreateTextEdit(repository, layerPair, gerberFileKind, layers, cell, (s, e) =>
                    {
                        if (cell.IsUpdating)
                            return;

                        var val = ((TextBox)s).Text;
                        string hint;
                        if (TreeListDataHelper.ValidateNewLayerName(repository, board, layerPair, gerberFileKind, layers, val) && TreeListDataHelper.IsValidFileExtension(repository, layerPair, gerberFileKind, val, out hint))
                        {
                            repository.SetPlotDrillFileName(gerberFileKind, layerPair, val);
                        }
                    });
                    cell.IsFirstCell = true;
                    row.Values.Add(cell);

                    if (additionalColumns != null && additionalColumnsCount > 0)
                    {
                        foreach (var item in additionalColumns)
                        {
                            row.Values.Add(new TreeViewControlCell { Value = rowName });
                        }
                    }
                    else
                    {
                        row.Values.Add(new TreeViewControlCell { Value = rowName });
                    }

                    row.Values.Add(new TreeViewControlCell
                    {
                        Value = CreateCheckedContent(layerPairState, (s, e) =>
                        {
                            var newState = ((CheckBox)s).IsChecked.GetValueOrDefault();
                            repository.SetPlotDrillPair(gerberFileKind, layerPair, newState);
                            UpdateCategoriesState(addMirrorColumn, res, additionalColumnsCount);
                        })
                        , IsLastCell = true
                    });

                    if (addMirrorColumn)
                    {
                        row.Values.Add(new TreeViewControlCell { Value = CreateCheckedContent(mirrorState, onMirrorChanged), IsLastCell = true });
                    }

                    category.Children.Add(row);
                }
            }
        }

        /// <summary>
        /// Caption for a drill layer pair, prefixed with a short type marker: microvia pairs get
        /// "[uVia]", back-drill pairs get "[BD]", and every other type gets no prefix. With a
        /// board, the board's layer names are used; without one, fallback names from
        /// GetViaLayerName are used, giving "&lt;prefix&gt;&lt;name1&gt; - &lt;name2&gt;".
        /// </summary>
        private static string GetLayerPairName(TV7_Layer l1, TV7_Layer l2, IPCB_Board board, TDrillLayerPairType pairType)
        {
            string pairTypeText = "";
            string text;
            switch (pairType)
            {
                case TDrillLayerPairType.dpMicrovia:
                    {
                        pairTypeText = "[uVia]";
                        break;
                    }
                case TDrillLayerPairType.dpBackDrilling:
                    {
                        pairTypeText = "[BD]";
                        break;
                    }
            }
            if (board == null)
                text = pairTypeText + GetViaLayerName(l1) + " - " + GetViaLayerName(l2);
            else
                text = pairTypeText + board.LayerName(l1) + " - " + board.LayerName(l2);
            return text;
        }

        /// <summary>
        /// Fallback layer names: the resource names for the top and bottom layers, the mid-layer
        /// resource name followed by ID - 1 for mid layers (ID 3 gives suffix 2), and otherwise the
        /// undefined-layer resource name followed by the raw ID.
        /// </summary>
        private static string GetViaLayerName(TV7_Layer layer)
        {
            V7_Layer layerV7 = new V7_Layer(layer);

            if (layerV7.IsTopLayer())
                return Resource.FabricationDialog_TopLayerDefaultName;

            if (layerV7.IsBottomLayer())
                return Resource.FabricationDialog_BottomLayerDefaultName;

            if (layerV7.IsMidLayer())
                return $"{Resource.FabricationDialog_MidLayerDefaultName}{(layerV7.ID - 1)}";

            return $"{Resource.FabricationDialog_UndefinedLayerDefaultName}{layerV7.ID}";
        }

        /// <summary>
        /// Pair rows built from the board's drill pairs use the pair's own description instead of
        /// composing a caption from layer names.
        /// </summary>
        private static string GetLayerPairName(IPCB_DrillLayerPair layerPair)
        {
            return layerPair.GetState_Description();
        }

        /// <summary>
        /// Opens the modal mechanical-layer selector for one group, or for every group when
        /// `groupType` is lgtAll. It returns true only when the dialog closes with a true result,
        /// after the choices have been written to the repository and the category's layer list text
        /// refreshed. Rows whose checkbox is indeterminate are left unchanged in either mode.
        /// </summary>
        public static bool ShowMechanicalLayerSelectorDialog(IGerberSettingsRepository repository, TLayerGroupType groupType, TreeViewControlCategory dataObject)
        {
            var machanicalLayerSelectorViewModel = new GerberMachanicalLayerSelectorViewModel
            {
                Title = Resource.FabricationDialog_AddMechanicalLayersTo + categories[(int)groupType]
            };

            // The columns are built before TreeViewData exists, so the header "all" checkbox
            // starts indeterminate; it is recomputed just below, once the rows have been filled.
            machanicalLayerSelectorViewModel.TreeViewColumnData = PopulateLayerSelectorTreeViewControlColumns(machanicalLayerSelectorViewModel);

            IPCB_LayerSet layerSet;
            // `layerSet` is the repository's current set for this group and is edited in place
            // below before being stored again.
            machanicalLayerSelectorViewModel.TreeViewData = PopulateLayerSelectorTreeViewControlData(repository, machanicalLayerSelectorViewModel, groupType, out layerSet, null);
            (machanicalLayerSelectorViewModel.TreeViewColumnData[1].Header as CheckBox).IsChecked = UpdateLayerSelectorAllCheckedState(machanicalLayerSelectorViewModel);
            var window = new GerberMachanicalLayerSelectorView(machanicalLayerSelectorViewModel);

            if (window.ShowDialog().GetValueOrDefault(false) == true)
            {
                // In lgtAll mode each row's state is applied to every group that accepts
                // mechanical layers, through SetAddMechanicalLayerToAll.
                if (groupType == TLayerGroupType.lgtAll)
                {
                    foreach (var row in machanicalLayerSelectorViewModel.TreeViewData)
                    {
                        var id = (TV7_Layer)row.Tag;
                        var isChecked = (row.Values[1].Value as CheckBox)?.IsChecked;
                        SetAddMechanicalLayerToAll(repository, id, isChecked);                        
                    }
                }
                else
                {
                    foreach (var row in machanicalLayerSelectorViewModel.TreeViewData)
                    {
                        var id = (TV7_Layer)row.Tag;
                        var isChecked = (row.Values[1].Value as CheckBox)?.IsChecked;
                        if (isChecked != null)
                        {
                            // Include and Exclude are only called when membership actually
                            // changes, and the whole set is then written back once for the group.
                            if (!layerSet.Contains(id) && isChecked == true)
                                layerSet.Include(id);

                            if (layerSet.Contains(id) && isChecked == false)
                                layerSet.Exclude(id);
                        }
                    }

                    repository.SetMechanicalLayersToGroup(ConvertGroupType(groupType), layerSet);
                }

                // The category title text is only refreshed for calls made from a category row;
                // the all-plots header button passes null.
                if(dataObject != null)
                    dataObject.CategoryLayersString = GetMechanicalLayersString( groupType, repository);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Groups listed here take no mechanical layers: they get no "..." title button, and they
        /// are ignored when a layer is added to or removed from all plots.
        /// </summary>
        public static bool ShoudSkipTLayerGroupType(TLayerGroupType groupType)
        {
            switch (groupType)
            {
                case TLayerGroupType.lgtAll:
                case TLayerGroupType.lgtDrillDrawing:
                case TLayerGroupType.lgtDrillGuide:
                case TLayerGroupType.lgtBoardOutline:
                case TLayerGroupType.lgtDrills:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Adds `layerId` to, or removes it from, the mechanical-layer set of every group that can
        /// hold mechanical layers, writing back only the sets that change, and then records the
        /// all-plots flag for the layer. A null value means the row was indeterminate and nothing
        /// is changed at all.
        /// </summary>
        private static void SetAddMechanicalLayerToAll(IGerberSettingsRepository repository, TV7_Layer layerId, bool? checkedValue)
        {
            if (!checkedValue.HasValue)
                return;

            foreach (TLayerGroupType groupType in Enum.GetValues(typeof(TLayerGroupType)))
            {
                var modified = false;
                if (!ShoudSkipTLayerGroupType(groupType))
                {
                    var curs = repository.GetMechanicalLayersToGroup(ConvertGroupType(groupType));
                    if (checkedValue.Value == true)
                    {                        
                        if (!curs.Contains(layerId))
                        {
                            curs.Include(layerId);
                            modified = true;
                        }                        
                    }
                    else
                    {
                        if (curs.Contains(layerId))
                        {
                            curs.Exclude(layerId);
                            modified = true;
                        }
                    }

                    if (modified)
                    {
                        repository.SetMechanicalLayersToGroup(ConvertGroupType(groupType), curs);
                    }

                }
            }
            repository.SetAddMechanicalLayerToAll(layerId, checkedValue.Value);
        }

        /// <summary>
        /// Tri-state summary across all eligible groups: true when every group's set contains the
        /// layer, false when none does, null for a mix. Example: present in two groups and missing
        /// from a third gives null.
        /// </summary>
        private static bool? GetAddMechanicalLayerToAll(IGerberSettingsRepository repository, TV7_Layer layerId)
        {
            var value = true;
            var notValue = true;

            foreach (TLayerGroupType groupType in Enum.GetValues(typeof(TLayerGroupType)))
            {
                if (!ShoudSkipTLayerGroupType(groupType))
                {
                    var modified = repository.GetMechanicalLayersToGroup(ConvertGroupType(groupType)).Contains(layerId);
                    value = value && (modified == true);
                    notValue = notValue && (modified == false);
                }
            }

            if (value == true)
                return true;
            else if (notValue == true)
                return false;
            else
                return null;
        }

        /// <summary>
        /// Builds one selector row per mechanical layer, leaving out coverlay top/bottom outlines
        /// and, without IPC-4761 support, via-structure layers. Cell 0 holds the layer name and
        /// cell 1 a checkbox with the current assignment, which ShowMechanicalLayerSelectorDialog
        /// later reads at index 1. Names of assigned layers are also appended to `layersString`
        /// when it is given; GetMechanicalLayersString uses that list.
        /// </summary>
        private static ObservableItemsCollection<TreeViewControlRow> PopulateLayerSelectorTreeViewControlData(IGerberSettingsRepository repository, GerberMachanicalLayerSelectorViewModel viewModel, TLayerGroupType groupType, out IPCB_LayerSet layerSet, IList<string> layersString)
        {
            var res = new ObservableItemsCollection<TreeViewControlRow>();
            var board = repository.GetBoard();
            layerSet = repository.GetMechanicalLayersToGroup(ConvertGroupType(groupType));

            repository.PrepareLayerNames();
            for (int i = 0; i < repository.GetLayerNamesCount(); i++)
            {
                var layerID = repository.GetLayerNamesLayerForItem(i);
                var rowValues = repository.GetLayerNamesForItem(i);

                var layerObject = new V7_Layer(layerID);
                if (layerObject.IsMechanicalLayer() && !layerObject.IsCoverlayOutlineTopLayer() && !layerObject.IsCoverlayOutlineBottomLayer())
                {
                    var layerGroup = GetLayerGroupByLayer(layerObject, board);

                    if (layerGroup != TLayerGroupType.lgtViaStructures || OptionsHelper.IsIPC4761Support())
                    {
                        var lrow = new TreeViewControlRow { Tag = layerID, Values = new List<TreeViewControlCell>() };

                        var name = board.LayerName(layerID);
                        var cell = new TreeViewControlCell { Value = name, IsFirstCell = true };
                        lrow.Values.Add(cell);

                        // For a single group, membership in that group's set decides the box; for
                        // lgtAll the box shows the tri-state across all groups, so a layer
                        // assigned to some groups only starts indeterminate.
                        bool? addMechanicalLayerToAll = false;
                        if (groupType == TLayerGroupType.lgtAll)
                        {
                            addMechanicalLayerToAll = GetAddMechanicalLayerToAll(repository, layerID);
                        }
                        else
                        {
                            addMechanicalLayerToAll = layerSet.Contains(layerID);
                        }

                        // Only definitely assigned layers are listed; indeterminate layers in
                        // lgtAll mode are left out of the title text.
                        if (addMechanicalLayerToAll.HasValue && addMechanicalLayerToAll.Value && layersString != null)
                        {
                            layersString.Add(name);
                        }


                        cell = new TreeViewControlCell
                        {
                            Value = CreateCheckedContent(addMechanicalLayerToAll, (RoutedEventHandler)((sender, args) =>
                            {
                                // During UpdateLayerSelectorAllChecked every row changes at once,
                                // so the header state is not recomputed for each row; the header
                                // itself caused that change.
                                if (viewModel.IsUpdating)
                                    return;

                                (viewModel.TreeViewColumnData[1].Header as CheckBox).IsChecked = UpdateLayerSelectorAllCheckedState(viewModel);
                            }), horizontalAlignment: HorizontalAlignment.Left, margin: new Thickness(3, 0, 0, 0)),
                            IsLastCell = true
                        };

                        lrow.Values.Add(cell);

                        res.Add(lrow);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Sets every selector row to the header checkbox value. `IsUpdating` brackets the loop so
        /// that the row handlers do not write back into the header while it is being toggled.
        /// </summary>
        private static void UpdateLayerSelectorAllChecked(GerberMachanicalLayerSelectorViewModel viewModel, bool newValue)
        {
            viewModel.IsUpdating = true;
            foreach (var layer in viewModel.TreeViewData)
            {
                (layer.Values[1].Value as CheckBox).IsChecked = newValue;
            }

            viewModel.IsUpdating = false;
        }

        /// <summary>
        /// Header state for the selector: null when there are no rows yet or any row is
        /// indeterminate, true when all rows are checked, false when all are unchecked, and null
        /// for a mix. An empty but non-null row list leaves `value` true and returns true.
        /// </summary>
        private static bool? UpdateLayerSelectorAllCheckedState(GerberMachanicalLayerSelectorViewModel viewModel)
        {
            var value = true;
            var notValue = true;

            if (viewModel.TreeViewData != null)
            {
                foreach (var layer in viewModel.TreeViewData)
                {
                    var cb = (layer.Values[1].Value as CheckBox);
                    var val = cb?.IsChecked;

                    if (val == null)
                        return null;

                    value &= val.Value;
                    notValue &= (!val.Value);
                }
            }
            else
            {
                return null;
            }

            if (value)
                return true;
            else if (notValue)
                return false;
            else
                return null;
        }


        /// <summary>
        /// Two fixed columns: the layer name, and a 41-wide column whose header is the "select all"
        /// checkbox. Checking the header applies its value to every row; an indeterminate header is
        /// treated as false by GetValueOrDefault.
        /// </summary>
        private static ObservableCollection<TreeViewControlColumn> PopulateLayerSelectorTreeViewControlColumns(GerberMachanicalLayerSelectorViewModel viewModel)
        {

            return new ObservableCollection<TreeViewControlColumn>
            {
                new TreeViewControlColumn { Header = Resource.FabricationDialog_LayerName, IsFirstColumn = true, AllowResize = false },
                new TreeViewControlColumn { Header = CreateCheckedContent(UpdateLayerSelectorAllCheckedState(viewModel), (s, e) => {
                        var val = ((CheckBox)s).IsChecked.GetValueOrDefault();
                        UpdateLayerSelectorAllChecked(viewModel, val);
                    }, horizontalAlignment:HorizontalAlignment.Left), Width = 41,  IsLastColumn=true}
            };
        }

        /// <summary>
        /// Removes every top-level category that ended up with no child rows. Each TLayerGroupType
        /// category is looked up by name, so this assumes all of them are still present in `res`,
        /// which holds when it runs once after population.
        /// </summary>
        private static void RemoveEmptyCategories(ObservableItemsCollection<TreeViewControlRow> res)
        {
            foreach (TLayerGroupType groupType in Enum.GetValues(typeof(TLayerGroupType)))
            {
                var categoryName = categories[(int)groupType];
                var target = res.FirstOrDefault(n => (n as TreeViewControlCategory)?.Category == categoryName) as TreeViewControlCategory;
                if (target.Children == null || target.Children.Count <= 0)
                {
                    res.Remove(target);
                }
            }
        }

        /// <summary>
        /// Switches on the main categories (copper, silkscreen, solder mask, paste mask, drills,
        /// board outline) when no category is plotted yet. Checking a category box fires its
        /// handler, which pushes the value down to all of its children and so to the repository.
        /// </summary>
        public static void EnableCategoriesByDefault(IEnumerable<TreeViewControlRow> rows, int additionalColumnCount)
        {
            var colIndex = CalcPlotColumnIndex(additionalColumnCount);
            if (!AllowEnableCategoriesByDefault(rows, colIndex))
                return;

            foreach (TreeViewControlCategory category in rows)
            {
                if (category.Category == categories[(int)TLayerGroupType.lgtCopperLayers] ||
                    category.Category == categories[(int)TLayerGroupType.lgtSilkscreen] ||
                    category.Category == categories[(int)TLayerGroupType.lgtSolderMask] ||
                    category.Category == categories[(int)TLayerGroupType.lgtPasteMask] ||
                    category.Category == categories[(int)TLayerGroupType.lgtDrills] ||
                    category.Category == categories[(int)TLayerGroupType.lgtBoardOutline])
                {
                    ((CheckBox)((TreeViewControlRow)category).Values[colIndex].Value).IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Returns true only when every category's Plot box is definitely unchecked; an
        /// indeterminate box counts as enabled via GetValueOrDefault(true). Example: [false, false]
        /// allows defaults; [false, null] does not.
        /// </summary>
        private static bool AllowEnableCategoriesByDefault(IEnumerable<TreeViewControlRow> rows, int plotIndex)
        {
            var hasEnabled = false;

            foreach (var category in rows)
            {
                var checkState = ((CheckBox)((TreeViewControlCategory)category).Values[plotIndex].Value).IsChecked;
                hasEnabled |= checkState.GetValueOrDefault(true);
            }

            return !hasEnabled;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Accepts a new file name only if it keeps the extension of the name currently stored for
        /// the same layer or drill pair, compared case-insensitively. `hint` always returns the
        /// stored extension, so callers can show it. Example: stored "top.gbr" with new "top.GBR"
        /// is accepted, "top.txt" is not, and "top" is rejected because it has no extension. Any
        /// object that is not a TV7_Layer is cast to IPCB_DrillLayerPair.
        /// </summary>
        public static bool IsValidFileExtension(
            IGerberSettingsRepository repository,
            object layerID, 
            TGerberFileKind fileKind,
            string fileName,
            out string hint)
        {
            var isLayer = layerID is TV7_Layer;
            var existFileName = "";
            if (isLayer)
            {
                existFileName = repository.GetLayerName((TV7_Layer)layerID);
            }
            else
            {
                existFileName = repository.GetPlotDrillFileName(fileKind, (IPCB_DrillLayerPair)layerID);
            }

            var existExtention = Path.GetExtension(existFileName);
            var newExtention = Path.GetExtension(fileName);
            hint = existExtention;

            if (string.IsNullOrEmpty(newExtention))
                // Do not allow empty strings;
                return false;

            return string.Equals(existExtention, newExtention, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns false when `newName` equals, case-sensitively, the file name of another layer or
        /// any stored drill file name of the listed kinds; otherwise true. A layer with no stored
        /// name is compared by the name the output template would give it. When editing a layer,
        /// only that same layer is skipped; when editing a drill pair, only a similar pair of the
        /// same file kind is skipped.
        /// </summary>
        public static bool ValidateNewLayerName(
            IGerberSettingsRepository repository,
            IPCB_Board board,
            object clayerID, 
            TGerberFileKind fileKind, 
            IEnumerable<TV7_Layer> layers, 
            string newName)
        {
            foreach (var layerID in layers)
            {
                var layerObject = new V7_Layer(layerID);

                // Skip the currently edited layer only;
                if (clayerID is TV7_Layer && ((TV7_Layer)clayerID).ID == layerID.ID)
                    continue;

                var targetName = repository.GetLayerName(layerID);
                if (string.IsNullOrWhiteSpace(targetName))
                {
                    targetName = LayersHelper.GetTargetFileName(board, repository.GetOutputFileNameTemplate(), repository.GetAdditionalColumns(), layerObject, repository.GetOutputFormat(), -1, TGerberFileKind.KA2_GERBER_LAYER);
                }

                if (newName == targetName)
                {
                    return false;
                }
            }

            var drillPairs = repository.GetDrillPairs();

            var drillDefGenerationFileKinds = new []{
                TGerberFileKind.KA2_DRILL_GUIDE,
                TGerberFileKind.KA2_DRILL_DRAWING,
                TGerberFileKind.KA2_PLATED_DRILLS,
                TGerberFileKind.KA2_NON_PLATED_DRILLS,
                TGerberFileKind.KA2_BACK_DRILLS_HOLES,
                TGerberFileKind.KA2_BLIND_VIA_INSIDE_HOLES,
                TGerberFileKind.KA2_MICRO_VIA_HOLE
            };

            foreach (var drillDefGenerationKind in drillDefGenerationFileKinds)
            {
                foreach (var drillPair in drillPairs)
                {
                    string targetName = repository.GetPlotDrillFileName(drillDefGenerationKind, drillPair);
                    if (clayerID is IPCB_DrillLayerPair && drillPair.IsSimilarTo(clayerID as IPCB_DrillLayerPair) && drillDefGenerationKind == fileKind)
                    {
                        continue;
                    }

                    if (newName == targetName)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Column layout that matches the row builders: file name, then one column per additional
        /// column (or a single layer-name column), then Plot and, optionally, Mirror. The last
        /// descriptive column header becomes a text with a "..." button that opens the all-plots
        /// mechanical selector and calls `updateRows` when the dialog is accepted.
        /// </summary>
        public static ObservableCollection<TreeViewControlColumn> PopulateTreeViewControlColumns(IGerberSettingsRepository repository, bool addMirrorColumn, Action updateRows)
        {
            var additionalColumns = repository.GetAdditionalColumns();
            var result = new ObservableCollection<TreeViewControlColumn>();

            result.Add(new TreeViewControlColumn { Header = Resource.FabricationDialog_FileName, IsFirstColumn = true });

            if (additionalColumns.Any())
            {
                foreach (var info in additionalColumns)
                {
                    result.Add(new TreeViewControlColumn { Header = info.ColumnName });
                }
            }
            else
            {
                result.Add(new TreeViewControlColumn { Header = Resource.FabricationDialog_LayerName });
            }

            // Mechanical layer add widget header
            var lastColumn = result.Last();
            lastColumn.AllowResize = false;
            // The header is still a plain string at this point, since it was just set from a
            // resource or a column name, so the cast holds before it is replaced by the grid.
            var headerTitle = (string)lastColumn.Header;
            lastColumn.Header = CreateHeaderTitle(headerTitle, new SimpleCommand(() =>
                                                  {
                                                      if (ShowMechanicalLayerSelectorDialog(repository, TLayerGroupType.lgtAll, null))
                                                      {
                                                          updateRows();
                                                      }
                                                  }));

            result.Add(new TreeViewControlColumn { Header = Resource.FabricationDialog_Plot, Width = 52, AllowResize = false });
            if (addMirrorColumn == true)
            {
                result.Add(new TreeViewControlColumn { Header = Resource.FabricationDialog_Mirror, Width = 52, IsLastColumn = true, AllowResize = false });
            }

            return result;
        }

        /// <summary>
        /// Regenerates every file name after the template or output format changes, writes the
        /// names to the repository and to the name cells, and recurses into subcategories. Rows are
        /// numbered per category starting after `startCounter`, and those numbers feed the counter
        /// argument of the name template. Example: a drill drawing category with two pairs and
        /// startCounter 0 gives counters 1 and 2.
        /// </summary>
        public static int UpdateNames(IEnumerable<TreeViewControlRow> rows, IGerberSettingsRepository repository, int startCounter = 0)
        {
            int counter = 0;

            var board = repository.GetBoard();
            var formatOption = repository.GetOutputFormat();
            // Here names come from the template only; existing repository names are not consulted,
            // unlike the initial build, which passes true.
            var defaultLayerNames = GetDefaultUniqueLayerNames(repository, false);

            foreach (TreeViewControlCategory category in rows)
            {
                if (category.Children != null)
                {
                    var rowCounter = startCounter;

                    foreach (var row in category.Children)
                    {
                        rowCounter++;
                        counter = rowCounter;

                        var subCategory = row as TreeViewControlCategory;
                        if (subCategory != null)
                        {
                            rowCounter = UpdateNames(new[] { subCategory }, repository, rowCounter);
                        }
                        else
                        {
                            var layerID = TLayerConstant.eNoLayer;
                            string name = "";

                            // Untagged rows are the fixed rows (board profile, PTH and NPTH),
                            // whose name depends only on the file kind stored on their category.
                            if (row.Tag == null)
                            {
                                var category1 = (TGerberFileKind)category.Tag;
                                name = LayersHelper.GetTargetFileName(board, repository.GetOutputFileNameTemplate(), repository.GetAdditionalColumns(), new V7_Layer(layerID), formatOption, -1, category1);

                                if (category1 == TGerberFileKind.KA2_NON_PLATED_DRILLS || category1 == TGerberFileKind.KA2_PLATED_DRILLS)
                                {
                                    var layerId1 = V7_Layer.V6ToV7(TV6_Layer.eBottomLayer);
                                    var layerId2 = V7_Layer.V6ToV7(TV6_Layer.eTopLayer);
                                    repository.SetPlotDrillFileName(category1, layerId1, layerId2, TDrillLayerPairType.dpDefault, name);
                                }
                                else if(category1 == TGerberFileKind.KA2_BOARD_OUTLINE)
                                {
                                    repository.SetPlotBoardProfileFileName(name);
                                }
                            }
                            else
                            {
                                var pair = row.Tag as IPCB_DrillLayerPair;
                                if (pair != null)
                                {
                                    var category1 = (TGerberFileKind)category.Tag;

                                    if (category1 == TGerberFileKind.KA2_DRILL_GUIDE)
                                        layerID = TLayerConstant.eDrillGuideLayer;

                                    if (category1 == TGerberFileKind.KA2_DRILL_DRAWING)
                                        layerID = TLayerConstant.eDrillDrawingLayer;

                                    // Drill drawing and drill guide rows always get the row number
                                    // in their name; other pair kinds only get it when each layer
                                    // goes to a separate file, and they get the ordered
                                    // "_low_high" electrical index suffix instead.
                                    var usePair = category1 == TGerberFileKind.KA2_DRILL_DRAWING || category1 == TGerberFileKind.KA2_DRILL_GUIDE;
                                    name = LayersHelper.GetTargetFileName(
                                        board,
                                        repository.GetOutputFileNameTemplate(),
                                        repository.GetAdditionalColumns(),
                                        new V7_Layer(layerID),
                                        formatOption,
                                        usePair || formatOption == OutputFormat.Different ? rowCounter : -1,
                                        category1);

                                    if (!usePair)
                                    {
                                        var layerId1 = V7_Layer.V6ToV7(pair.GetState_LowLayer());
                                        var layerId2 = V7_Layer.V6ToV7(pair.GetState_HighLayer());
                                        var layerObj1 = new V7_Layer(layerId1);
                                        var layerObj2 = new V7_Layer(layerId2);
                                        var layer1ID = LayersHelper.GetElectricalLayerNumber(board, layerObj1);
                                        var layer2ID = LayersHelper.GetElectricalLayerNumber(board, layerObj2);
                                        var layerIndex1 = Math.Min(layer1ID, layer2ID);
                                        var layerIndex2 = Math.Max(layer1ID, layer2ID);
                                        name = name.Replace(".gbr", string.Format("_{0}_{1}.gbr", layerIndex1, layerIndex2));
                                    }

                                    repository.SetPlotDrillFileName(category1, pair, name);
                                }
                                else
                                {
                                    var layerId = (TV7_Layer)row.Tag;

                                    // Layer rows take their unique default name; if the layer has
                                    // none, TryGetValue leaves `name` null and that is what the
                                    // cell receives.
                                    if (defaultLayerNames.TryGetValue(layerId, out name))
                                    {
                                        repository.SetLayerName(layerId, name);
                                    }
                                }
                            }

                            var cell = row.Values[0];

                            // IsUpdating stops the cell's TextChanged handler from treating this
                            // programmatic change as user input and committing it to the
                            // repository again.
                            cell.IsUpdating = true;
                            UpdateCellValue(cell, name);
                            cell.IsUpdating = false;
                        }
                    }
                }
            }

            return counter;
        }

        /// <summary>
        /// Updates the shown name and the editor's saved revert value in one place. Only a TextBox
        /// that already has a non-empty Tag is updated, so an editor that started with no name
        /// keeps its empty Tag.
        /// </summary>
        private static void UpdateCellValue(TreeViewControlCell nameCell, string layerName)
        {
            nameCell.BindValue = layerName;

            var columPanel = nameCell.Value as ColumnGridCellPanel;
            if (columPanel != null)
            {
                foreach (var child in columPanel.Children.OfType<TextBox>())
                {
                    if (!string.IsNullOrEmpty(child.Tag?.ToString()))
                    {
                        child.Tag = layerName;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one checkbox state (or, with `setStateBasedOnUsed`, a per-row usage-based state)
        /// to the children of every top-level category in `columnIndex`; every row in `rows` must
        /// be a category.
        /// </summary>
        public static void ManageLayers(IGerberSettingsRepository repository, ObservableItemsCollection<TreeViewControlRow> rows, bool state, bool setStateBasedOnUsed, int columnIndex)
        {
            foreach (var row in rows)
            {
                UpdateCategoryChildren(repository, rows, ((TreeViewControlCategory)row).Category, state, setStateBasedOnUsed, columnIndex);
            }
        }

        /// <summary>
        /// A category's first cell holds its display name, so the group is recovered from that
        /// text; a null row or a name that is not a category resolves to lgtOtherLayers.
        /// </summary>
        public static TLayerGroupType GetGroupTypeByRow(TreeViewControlRow row)
        {
            if (row == null)
                return TLayerGroupType.lgtOtherLayers;

            return GetLayerGroupByCategory(row.Values[0].Value as string);
        }

        /// <summary>
        /// Calculates default layer names without duplicates for all the layers in the repository.
        /// </summary>
        private static Dictionary<TV7_Layer, string> GetDefaultUniqueLayerNames(IGerberSettingsRepository repository, bool checkRepository)
        {
            // Keyed by layer ID. Layers whose name stays taken after the unique-name search are
            // left out, so callers must cope with missing keys.
            Dictionary<TV7_Layer, string> layers = new Dictionary<TV7_Layer, string>();
            var board = repository.GetBoard();
            var additionalColumns = repository.GetAdditionalColumns();

            repository.PrepareLayerNames();
            for (int i = 0; i < repository.GetLayerNamesCount(); i++)
            {
                var layerID = repository.GetLayerNamesLayerForItem(i);

                var layerObject = new V7_Layer(layerID);
                var layerName = LayersHelper.GetTargetFileName(board, repository.GetOutputFileNameTemplate(), additionalColumns, layerObject, repository.GetOutputFormat(), -1, TGerberFileKind.KA2_GERBER_LAYER);

                string existingName = null;
                // When loading, a name already stored for the layer is kept but brought in line
                // with the current template by GetUpdatedLayerFileName; otherwise the template
                // name is used.
                if (checkRepository)
                {
                    existingName = repository.GetLayerName(layerID);
                    if (!string.IsNullOrWhiteSpace(existingName))
                    {
                        existingName = GetUpdatedLayerFileName(repository, existingName, layerName);
                    }
                }

                if (string.IsNullOrWhiteSpace(existingName))
                {
                    existingName = layerName;
                }

                AddUniqueLayerName(repository, board, layerID, existingName, layers);
            }

            return layers;
        }

        /// <summary>
        /// Keeps the user's stored name while taking over what the template changed. With
        /// OutputFormat.Different only the extension is swapped for the new one. Otherwise, when
        /// both names end in "_&lt;signal text&gt;_&lt;n&gt;.gbr" or "_&lt;plane
        /// text&gt;_&lt;n&gt;.gbr", the stored prefix is kept and the new suffix used. Example with
        /// signal text S: "board_S_1.gbr" and new "x_S_2.gbr" give "board_S_2.gbr".
        /// </summary>
        private static string GetUpdatedLayerFileName(IGerberSettingsRepository repository, string layerName, string newLayerName)
        {
            if (string.Equals(layerName, newLayerName, StringComparison.InvariantCultureIgnoreCase))
            {
                // Same case, nothing to change;
                return layerName;
            }

            if (repository.GetOutputFormat() == OutputFormat.Different)
            {
                var exc = Path.GetExtension(layerName);
                var nec = Path.GetExtension(newLayerName);

                if (!string.Equals(exc, nec, StringComparison.InvariantCultureIgnoreCase))
                {
                    layerName = Path.ChangeExtension(layerName, nec);
                }
            }
            else
            {
                string regexPatternCandidate = "^(.*)(_" + Resource.FabricationDialog_Signal + "_\\d+\\.gbr|_" + Resource.FabricationDialog_Plane + "_\\d+\\.gbr)";
                Regex regexCandidate = new Regex(regexPatternCandidate, RegexOptions.IgnoreCase);

                if (regexCandidate.IsMatch(layerName))
                {
                    var prefix = regexCandidate.Replace(layerName, "$1");
                    var postfix = regexCandidate.Replace(layerName, "$2");

                    if (regexCandidate.IsMatch(newLayerName))
                    {
                        var newPostfix = regexCandidate.Replace(newLayerName, "$2");

                        if (!string.Equals(postfix, newPostfix, StringComparison.InvariantCultureIgnoreCase))
                        {
                            layerName = prefix + newPostfix;
                        }
                    }
                }
            }

            return layerName;
        }

        /// <summary>
        /// Adds `layerName` for the layer unless another layer already uses it. On a clash,
        /// candidates alternate between the template name without a counter and the template name
        /// with counter i. Traced from i = 0: i = 1 uses no counter, i = 2 uses counter 2 then i
        /// becomes 3, i = 4 uses no counter, i = 5 uses counter 5, and so on. After 10000 steps the
        /// search stops and the layer gets no entry.
        /// </summary>
        private static void AddUniqueLayerName(IGerberSettingsRepository repository, IPCB_Board board, TV7_Layer clayerID, string layerName, Dictionary<TV7_Layer, string> layerNames)
        {
            int i = 0;

            var uniqName = layerName;
            V7_Layer l7 = new V7_Layer(clayerID);
            bool incCounter = true;
            
            // Check if we have a unique name in layerNames.
            while (layerNames.ContainsValue(uniqName) && i < 10000)
            {
                i++;

                uniqName = LayersHelper.GetTargetFileName(board, repository.GetOutputFileNameTemplate(), repository.GetAdditionalColumns(), l7, repository.GetOutputFormat(), incCounter ? -1 : i, TGerberFileKind.KA2_GERBER_LAYER);
                
                if (incCounter)
                {
                    incCounter = false;
                }
                else
                {
                    incCounter = true;
                    i++;
                }
            }

            if (i < 10000)
            {
                layerNames.Add(clayerID, uniqName);
            }
        }
        #endregion
    }
}
