/*
 * Backs one solder mask layer row of a pad stack editor for a set of selected pads. Size0String
 * shows the regular shape's X size, or the mask expansion when the layer is in expansion mode, and
 * Size1String always shows the Y size. SetupPairLayer links two rows: the main row copies its mask
 * expansion to the pair's layer while UseSameShapesForTopAndBottom is set, and that flag can lock
 * the secondary row's sizes. Setters that write pad data go through
 * UpdateStrategy.ExecuteUpdateWithSuspendModify over every data object under the
 * "LayerSizesAndShapes" group, then raise change notifications and notify the owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Basic;
using RT_PCB;
using IPropertyViewModelBase = Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.IPropertyViewModelBase;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack
{
	internal class PadSolderLayerViewModel : PadExpansionLayerViewModel
	{
		/// <summary>
		/// Null until SetupPairLayer runs; every pairing check tests it, so an unpaired row acts
		/// alone.
		/// </summary>
		private PadSolderLayerViewModel pairLayerViewModel;
		/// <summary>
		/// When true, this row pushes its expansion to the pair; when false, this row reads the
		/// pair's state to decide whether it is read-only.
		/// </summary>
		private bool isMainLayer;

		public override string AutomationId { get; }

		public PadSolderLayerViewModel(
			IReadOnlyList<PcbPadDataObject> dataObjects,
			ILayerMatcher layerMatcher,
			string name,
			SolidColorBrush color,
			IPropertyViewModelBase owner,
			PcbPropertiesSharedData propertiesSharedData,
			LengthValueConverter lengthFormatter,
			ShapeService shapeService,
			DoublePercentageConvertor doublePercentageConvertor,
			BytePercentageConvertor bytePercentageConvertor,
			int number)
			: base(dataObjects, layerMatcher, name, color, owner, propertiesSharedData, lengthFormatter, doublePercentageConvertor, bytePercentageConvertor, shapeService)
		{
			// Number 2, for example, gives "SolderLayerRow_2".
			this.AutomationId = $"SolderLayerRow_{number}";
		}

		/// <summary>
		/// Call once after construction; a second call throws while a pair is already stored.
		/// </summary>
		public void SetupPairLayer(PadSolderLayerViewModel pairLayerViewModelSetup, bool isMainLayerSetup)
		{
			if (this.pairLayerViewModel != null)
			{
				throw new InvalidOperationException("SetupPairLayer can be called only once");
			}

			this.pairLayerViewModel = pairLayerViewModelSetup;
			this.isMainLayer = isMainLayerSetup;
		}

		/// <summary>
		/// Yields the texts that row search matches against. Y size is left out in expansion mode
		/// because only the expansion value is shown there, and detail texts appear only while the
		/// row is expanded.
		/// </summary>
		public override IEnumerable<string> GetSearchableStrings()
		{
			yield return this.Name;
			yield return this.Size0String;
			if (!this.IsExpansionMode)
			{
				yield return this.Size1String;
			}

			if (this.SelectedShape != null)
			{
				yield return this.SelectedShape.Name;
			}

			if (this.IsExpanded)
			{
				// Shape details and offsets belong to a defined non-expansion mode; in expansion
				// mode, or when the mode differs across pads, only the expansion label is offered.
				if (!this.IsExpansionMode && this.IsDefinedExpansionMode)
				{
					foreach (string searchableString in this.LayerRegularShapeData.GetSearchableStringsForDetails())
					{
						yield return searchableString;
					}

					yield return Resources.PadLayerEditor_Offset;
					yield return this.XOffsetString;
					yield return this.YOffsetString;
				}
				else
				{
					yield return Resources.PadLayerEditor_SolderExpansion;
				}

				yield return Resources.PadLayerEditor_FromHoleEdge;
				yield return Resources.PadLayerEditor_Tented;
			}
		}

		/// <summary>
		/// A new shape changes what both sizes show, whether they can be edited and whether the
		/// shared-shapes option is shown, so all four are refreshed.
		/// </summary>
		protected override void OnNewShapeSelected()
		{
			this.OnPropertyChanged(nameof(this.Size0String));
			this.OnPropertyChanged(nameof(this.Size1String));
			this.OnPropertyChanged(nameof(this.IsSizeReadonly));
			this.OnPropertyChanged(nameof(this.IsUseSameShapesVisible));
		}

		/// <summary>
		/// The option is offered only on the main row, and only when every selected pad agrees on
		/// expansion mode.
		/// </summary>
		public bool IsUseSameShapesVisible => this.isMainLayer && this.IsExpansionMode && this.IsDefinedExpansionMode;

		public bool IsDefinedUseSameShapesForTopAndBottom => this.GetIsPropertyValueDefined(p => p.GetUseSameShapesForTopAndBottomSolder());

		/// <summary>
		/// The getter reads the first object; the setter writes the flag to every selected pad.
		/// </summary>
		public bool UseSameShapesForTopAndBottom
		{
			get => this.GetFromFirstObjectChecked(f => f.GetUseSameShapesForTopAndBottomSolder());
			set
			{
				this.UpdateStrategy.ExecuteUpdateWithSuspendModify(
															this.DataObjectsUnchecked,
															p =>
															{
																p.SetUseSameShapesForTopAndBottomSolder(value);
																// Turning sharing on copies each pad's current
																// expansion from this layer to the pair's layer so
																// both start equal; turning it off leaves both
																// values as they are.
																if (value && this.pairLayerViewModel != null && this.isMainLayer)
																{
																	// Update pair mask expansion
																	int maskExpansion = p.GetMaskExpansion(this.LayerMatcher.GetLayerForPad(p));
																	p.SetMaskExpansion(
																		this.pairLayerViewModel.LayerMatcher.GetLayerForPad(p), maskExpansion);
																}
															},
															this.Owner.PropertyId,
															"LayerSizesAndShapes",
															true);
				this.OnPropertyChanged(nameof(this.UseSameShapesForTopAndBottom));
				this.OnPropertyChanged(nameof(this.IsDefinedUseSameShapesForTopAndBottom));
				this.InvokeLayerPropertyChanged();
				this.Owner.InvokeNotifyDependentProperties();
			}
		}

		/// <summary>
		/// The secondary row is locked when the main row shares shapes and is in expansion mode or
		/// has a mixed mode. For example, main sharing with an undefined mode gives true, while
		/// main sharing in a defined non-expansion mode gives false.
		/// </summary>
		public bool IsExpansionModeSecondaryLayerReadOnly => this.pairLayerViewModel != null
																&& !this.isMainLayer
																&& this.pairLayerViewModel.UseSameShapesForTopAndBottom
																&& (this.pairLayerViewModel.IsExpansionMode || !this.pairLayerViewModel.IsDefinedExpansionMode);

		/// <summary>
		/// The pair lock is checked first, so it overrides both the regular shape rule and the
		/// expansion rule.
		/// </summary>
		public bool IsSizeReadonly
		{
			get
			{
				if (this.IsExpansionModeSecondaryLayerReadOnly)
				{
					return true;
				}

				if (!this.IsExpansionMode)
				{
					return this.LayerRegularShapeData.IsXySizeReadonly;
				}

				// In expansion mode the size is read-only if any selected pad does not use manual
				// expansion or is tented on this layer; one such pad locks the whole selection.
				return this.DataObjectsChecked.Any(p =>
				{
					TV7_Layer layer = this.LayerMatcher.GetLayerForPad(p);
					return p.GetMaskExpansionMode(layer) != TMaskExpansionMode.eMaskExpansionMode_Manual || p.GetTentedSolderLayer(layer);
				});
			}
		}

		/// <summary>
		/// Custom shapes can be edited only for a single pad that is not tented on its matched
		/// layer.
		/// </summary>
		public bool IsCustomShapeEditable => !this.IsMultiselect
												&& this.DataObjectsChecked.All(p => !p.GetTentedSolderLayer(this.LayerMatcher.GetLayerForPad(p)));

		public bool IsDefinedMaskExpansion => this.GetIsPropertyValueDefined(p => p.GetMaskExpansion(this.LayerMatcher.GetLayerForPad(p)));

		public string MaskExpansionString
		{
			// Formats the first pad's expansion on its own layer in that pad's measurement system.
			get => this.GetFromFirstObjectChecked(f => (string)this.LengthFormatter.Convert(f.GetMaskExpansion(this.FirstDataObjectLayer), f.MeasurementSystem));
			set
			{
				this.SetMaskExpansionString(value);
				this.InvokeLayerPropertyChanged();
				this.Owner.InvokeNotifyDependentProperties();
			}
		}

		/// <summary>
		/// TryConvertBack parses the text against each pad's current expansion and returns one
		/// value per pad. Invalid text throws ValidationException before any pad is changed.
		/// </summary>
		private void SetMaskExpansionString(string value)
		{
			if (!this.LengthFormatter.TryConvertBack(
					value,
					this.FirstObjectUnchecked.MeasurementSystem,
					this.GetDataObjectsValuesUnchecked(p => p.GetMaskExpansion(this.LayerMatcher.GetLayerForPad(p))),
					out Queue<int> valuesInt,
					out string errorMessage))
			{
				throw new ValidationException(errorMessage);
			}

			this.UpdateStrategy.ExecuteUpdateWithSuspendModify(
														this.DataObjectsUnchecked,
														p =>
														{
															// The queue is consumed one value per pad, so
															// DataObjectsUnchecked must visit pads in the same
															// order and number as the values were collected.
															int intValue = valuesInt.Dequeue();
															p.SetMaskExpansion(this.LayerMatcher.GetLayerForPad(p), intValue);
															// Reads the sharing flag from the first pad and
															// mirrors the same value onto the pair's layer, but
															// only from the main row.
															if (this.UseSameShapesForTopAndBottom && this.pairLayerViewModel != null && this.isMainLayer)
															{
																// Update pair mask expansion
																p.SetMaskExpansion(this.pairLayerViewModel.LayerMatcher.GetLayerForPad(p), intValue);
															}
														},
														this.Owner.PropertyId,
														"LayerSizesAndShapes",
														true);
			// Size0String is raised too because it shows the mask expansion in expansion mode.
			// Layer and owner notifications are left to the callers.
			this.OnPropertyChanged(nameof(this.MaskExpansionString));
			this.OnPropertyChanged(nameof(this.IsDefinedMaskExpansion));
			this.OnPropertyChanged(nameof(this.Size0String));
			this.OnPropertyChanged(nameof(this.IsDefinedSize0));
		}

		/// <summary>
		/// The defined state follows whichever value Size0String is currently showing.
		/// </summary>
		public bool IsDefinedSize0
		{
			get
			{
				if (!this.IsExpansionMode)
				{
					return this.LayerRegularShapeData.IsDefinedXSize;
				}
				else
				{
					return this.IsDefinedMaskExpansion;
				}
			}
		}

		public string Size0String
		{
			get
			{
				if (!this.IsExpansionMode)
				{
					return this.LayerRegularShapeData.XSizeString;
				}
				else
				{
					return this.MaskExpansionString;
				}
			}

			// Writes go to the expansion or to the X size depending on the mode. The full set is
			// raised because Size0String and MaskExpansionString show the same value in expansion
			// mode.
			set
			{
				if (this.IsExpansionMode)
				{
					this.SetMaskExpansionString(value);
				}
				else
				{
					this.LayerRegularShapeData.SetXSizeString(value);
				}

				this.OnPropertyChanged(nameof(this.Size0String));
				this.OnPropertyChanged(nameof(this.Size1String));
				this.OnPropertyChanged(nameof(this.IsDefinedSize0));
				this.OnPropertyChanged(nameof(this.IsDefinedSize1));
				this.OnPropertyChanged(nameof(this.MaskExpansionString));
				this.OnPropertyChanged(nameof(this.IsDefinedMaskExpansion));
				this.InvokeLayerPropertyChanged();
				this.Owner.InvokeNotifyDependentProperties();
			}
		}

		/// <summary>
		/// Y size is unaffected by expansion mode.
		/// </summary>
		public bool IsDefinedSize1 => this.LayerRegularShapeData.IsDefinedYSize;

		public string Size1String
		{
			get => this.LayerRegularShapeData.YSizeString;
			set
			{
				this.LayerRegularShapeData.SetYSizeString(value);
				this.OnPropertyChanged(nameof(this.Size1String));
				this.OnPropertyChanged(nameof(this.IsDefinedSize1));
				this.InvokeLayerPropertyChanged();
				this.Owner.InvokeNotifyDependentProperties();
			}
		}

		public bool IsDefinedTented => this.GetIsPropertyValueDefined(p => p.GetTentedSolderLayer(this.LayerMatcher.GetLayerForPad(p)));

		public bool IsTented
		{
			get => this.GetFromFirstObjectChecked(f => f.GetTentedSolderLayer(this.FirstDataObjectLayer));
			set
			{
				// Applies the flag to each pad on its own matched layer.
				this.UpdateStrategy.ExecuteUpdateWithSuspendModify(
														this.DataObjectsUnchecked,
														p => p.SetTentedSolderLayer(this.LayerMatcher.GetLayerForPad(p), value),
														this.Owner.PropertyId,
														"LayerSizesAndShapes",
														true);
				this.OnPropertyChanged(nameof(this.IsTented));
				this.OnPropertyChanged(nameof(this.IsDefinedTented));
				// Tenting changes whether sizes are read-only and whether custom shapes can be
				// edited, so both are re-evaluated.
				this.OnPropertyChanged(nameof(this.IsSizeReadonly));
				this.OnPropertyChanged(nameof(this.IsCustomShapeEditable));
				this.InvokeLayerPropertyChanged();
				this.Owner.InvokeNotifyDependentProperties();
			}
		}

		public bool IsFromHoleEdgeDefined => this.GetIsPropertyValueDefined(p => p.GetSolderFromHoleEdge(this.LayerMatcher.GetLayerForPad(p)));

		public bool IsFromHoleEdge
		{
			get => this.GetFromFirstObjectChecked(f => f.GetSolderFromHoleEdge(this.FirstDataObjectLayer));
			set
			{
				// Each pad is updated on the layer that LayerMatcher picks for that pad, not on
				// the first pad's layer.
				this.UpdateStrategy.ExecuteUpdateWithSuspendModify(
														this.DataObjectsUnchecked,
														p =>
														{
															p.SetSolderFromHoleEdge(this.LayerMatcher.GetLayerForPad(p), value);
														},
														this.Owner.PropertyId,
														"LayerSizesAndShapes",
														true);
				this.OnPropertyChanged(nameof(this.IsFromHoleEdge));
				this.OnPropertyChanged(nameof(this.IsFromHoleEdgeDefined));
				this.InvokeLayerPropertyChanged();
				this.Owner.InvokeNotifyDependentProperties();
			}
		}
	}
}
