/*
 * Holds the TrueType content of a text font-type editor and edits bold, italic, inverted, font
 * family and justification of the selected PCB texts. Every setter writes through the shared
 * update strategy tagged with the owner's PropertyId, raises its own change, and asks the owner to
 * notify dependents, so edits are reported under the owner's property. Inverted and both
 * alignments apply only to objects implementing IPcbTextDataObjectEx. Their setters return early
 * when none do, and skip the other objects inside the update. Horizontal and vertical alignment
 * share one stored MultilineTextAutoPosition value, so each alignment setter keeps the other axis.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextTrueTypeViewModel : ViewModelBase<IPcbTextDataObject>, ITextFontTypeContentViewModel
    {
        private readonly IUpdateStrategy updateStrategy;

        public TextTrueTypeViewModel(IReadOnlyList<IPcbTextDataObject> dataObjects,
            TextFontTypeViewModel owner, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.Owner = owner;
            // Computed once here; the get-only property does not follow later changes to the
            // objects.
            HasInvertedAndJustification = DataObjectsChecked.All(text => text is IPcbTextDataObjectEx);
        }

        /// <summary>
        /// Supplies the property id used to tag updates and the dependent-property notifications
        /// raised after each edit.
        /// </summary>
        public TextFontTypeViewModel Owner { get; }

        public bool HasInvertedAndJustification { get; }

        public bool Bold
        {
            get => GetFromFirstObjectChecked(f => f.Bold);
            set
            {
                // The update is recorded under the owner's PropertyId with this member's name.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => { text.Bold = value; }, Owner.PropertyId, nameof(Bold));
                RaisePropertyChanged(nameof(Bold));
                this.Owner.InvokeNotifyDependentProperties();
            }
        }

        public bool Italic
        {
            get => GetFromFirstObjectChecked(f => f.Italic);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => { text.Italic = value; }, Owner.PropertyId, nameof(Italic));
                RaisePropertyChanged(nameof(Italic));
                this.Owner.InvokeNotifyDependentProperties();
            }
        }

        public bool Inverted
        {
            get => GetFromFirstObjectChecked(text =>
                                             {
                                                 var textEx = text as IPcbTextDataObjectEx;
                                                 // Texts without the extended interface read as not
                                                 // inverted.
                                                 return textEx != null && textEx.Inverted;
                                             });
            set
            {
                // When no object supports inversion, nothing is written and no notification is
                // raised. In a mixed selection only the extended objects change.
                if (DataObjectsUnchecked.All(text => !(text is IPcbTextDataObjectEx)))
                    return;
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             text =>
                                             {
                                                 var textEx = text as IPcbTextDataObjectEx;
                                                 if (textEx != null)
                                                     textEx.Inverted = value;
                                             },
                                             Owner.PropertyId,
                                             nameof(Inverted));
                RaisePropertyChanged(nameof(Inverted));
                this.Owner.InvokeNotifyDependentProperties();
            }
        }

        public FontFamily FontName
        {
            // A new FontFamily is built from the stored name on each read.
            get { return GetFromFirstObjectChecked(f => new FontFamily(f.FontNameStr)); }

            set
            {
                // Stores the family's string form, which the getter later passes back to the
                // FontFamily constructor.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => { text.FontNameStr = value.ToString(); }, Owner.PropertyId, nameof(FontName));
                RaisePropertyChanged(nameof(FontName));
                this.Owner.InvokeNotifyDependentProperties();
            }
        }

        public AlignmentHorizontal TextAlignmentHorizontal
        {
            get
            {
                // With no valid data objects, or a first object lacking the extended interface,
                // the result is Default.
                if (!DataObjectsValid)
                    return AlignmentHorizontal.Default;

                var textEx = FirstObjectUnchecked as IPcbTextDataObjectEx;
                if (textEx == null)
                    return AlignmentHorizontal.Default;

                // If snapping, inversion or multiline is on, the stored justification decides.
                // With all three off, for example a single-line, non-inverted, non-snapped text,
                // the result is Left whatever is stored.
                return textEx.AdvanceSnapping || textEx.Inverted || textEx.IsMultiline
                           ? MapAlignmentToJustification.GetAlignmentHorizontal(textEx.MultilineTextAutoPosition)
                           : !textEx.AdvanceSnapping && !textEx.Inverted
                               ? AlignmentHorizontal.Left
                               : AlignmentHorizontal.Default;
            }

            set
            {
                // Returns without writing or notifying when no object supports justification.
                if (DataObjectsUnchecked.All(text => !(text is IPcbTextDataObjectEx)))
                    return;
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             text =>
                                             {
                                                 var textEx = text as IPcbTextDataObjectEx;
                                                 if (textEx != null)
                                                     textEx.MultilineTextAutoPosition = MapAlignmentToJustification.GetJustification(MapAlignmentToJustification.GetAlignmentVertical(textEx.MultilineTextAutoPosition), value);
                                             },
                                             Owner.PropertyId,
                                             nameof(IPcbTextDataObjectEx.MultilineTextAutoPosition));
                RaisePropertyChanged(nameof(TextAlignmentHorizontal));
                this.Owner.InvokeNotifyDependentProperties();
            }
        }

        public AlignmentVertical TextAlignmentVertical
        {
            get
            {
                if (!DataObjectsValid)
                    return AlignmentVertical.Default;

                var textEx = FirstObjectUnchecked as IPcbTextDataObjectEx;
                if (textEx == null)
                    return AlignmentVertical.Default;

                // If snapping, inversion or multiline is on, the vertical part of the stored
                // justification is used; otherwise the result is Middle.
                return textEx.AdvanceSnapping || textEx.Inverted || textEx.IsMultiline
                           ? MapAlignmentToJustification.GetAlignmentVertical(textEx.MultilineTextAutoPosition)
                           : !textEx.AdvanceSnapping && !textEx.Inverted
                               ? AlignmentVertical.Middle
                               : AlignmentVertical.Middle;
            }

            set
            {
                if (DataObjectsUnchecked.All(text => !(text is IPcbTextDataObjectEx)))
                    return;
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             text =>
                                             {
                                                 var textEx = text as IPcbTextDataObjectEx;
                                                 if (textEx != null)
                                                     textEx.MultilineTextAutoPosition = MapAlignmentToJustification.GetJustification(value, MapAlignmentToJustification.GetAlignmentHorizontal(textEx.MultilineTextAutoPosition));
                                             },
                                             Owner.PropertyId,
                                             nameof(IPcbTextDataObjectEx.MultilineTextAutoPosition));
                RaisePropertyChanged(nameof(TextAlignmentVertical));
                this.Owner.InvokeNotifyDependentProperties();
            }
        }

        public void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public IEnumerable<string> GetSearchableStrings()
        {
            // Justification and inverted terms are offered only when every checked object supports
            // them, matching what the editor can change.
            if (HasInvertedAndJustification)
            {
                yield return Resources.Text_Justification;
                yield return Resources.Text_Inverted;
            }

            yield return Resources.Text_Font;
            // Adds the current font name so a search by family name also finds this property.
            yield return FontName.ToString();
        }
    }
}
