/*
 * Exposes one PCB text primitive to a properties panel as a data object, mapping each panel
 * property onto the get and set state calls of the wrapped text and raising a change notification
 * after each write. Reads go straight to the primitive, while most writes go through the inherited
 * CallDomainSetter or the overridden InvokeDomainMethod. When the text is a component's designator
 * or comment, each edit is wrapped in begin and end modify calls on the owning component and on
 * the paired label. Moving such a label or changing its justification also updates the component's
 * autoposition state. In library editing, X and Y locations are offset by the library board
 * origin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using PcbHelper = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers.PcbHelper;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// Panel data object for a single PCB text primitive: plain text, a component's designator or a
    /// component's comment; the three kinds differ in type id, transaction scope and the meaning of
    /// ShowText and ParameterAutoPosition.
    /// </summary>
    public class PcbTextDataObject :
        PcbPrimitiveWithLocationDataObject,
        IPcbPrimitiveDataObject,
        IPcbTextDataObjectEx,
        IPcbTextDataObject,
        ITextDataObject,
        IPcbTextHeightDataObject,
        IDataObject,
        IMeasurementSystemProvider,
        IPcbPrimitiveWithRotation
    {
        /// <summary>
        /// Type id that ObjectTypeId returns when the wrapped text is a component designator, so
        /// the panel can tell designators apart from other text.
        /// </summary>
        public static Guid PcbCommentObjectTypeId = new Guid("3f0bf42d-d281-432f-a322-7fdb699d4a93");

        /// <summary>
        /// Type id that ObjectTypeId returns for a component comment; plain text falls back to the
        /// base type id.
        /// </summary>
        public static Guid PcbDesignatorObjectTypeId = new Guid("787822c9-55ea-457a-8cc5-0d8251f7d23f");

        /// <summary>
        /// Property names passed to OnPropertyChanged by the font and autoposition setters;
        /// FontNameStr also raises "FontName", so bindings to FontName refresh when either is
        /// written.
        /// </summary>
        public const string BarCodeFontNamePropertyName = "BarCodeFontName";
        public const string FontNamePropertyName = "FontName";
        public const string MultilineTextAutoPositionPropertyName = "MultilineTextAutoPosition";

        /// <summary>
        /// Cache for SpecialStrins, filled on first read and never cleared, so a data object keeps
        /// the list from the board it saw first.
        /// </summary>
        private IEnumerable<string> specialStrins;

        /// <summary>
        /// Leaves the parent primitive unset, so every property that reads ParentObject fails or
        /// returns a default until one is supplied.
        /// </summary>
        public PcbTextDataObject()
        {
        }

        /// <summary>
        /// Hands the text primitive and helper to the base class, which stores them; ParentObject
        /// below reads the stored object back typed as a text.
        /// </summary>
        public PcbTextDataObject(RT_PCB.IPCB_Text parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
        }

        /// <summary>
        /// Hides the base ParentObject with an "as" cast, so it yields null when the stored object
        /// is not a text; most members below dereference it without checking.
        /// </summary>
        protected new RT_PCB.IPCB_Text ParentObject => base.ParentObject as RT_PCB.IPCB_Text;

        /// <summary>
        /// Fixed id 5 for the text kind of data object, shared by plain text, designators and
        /// comments alike.
        /// </summary>
        public override int ObjectId => 5;

        /// <summary>
        /// Location comes from the text's snap point rather than its bounding box, in the same
        /// units as the snap point.
        /// </summary>
        protected override int GetLocationX()
        {
            // A library text not placed in a board stores coordinates relative to the library
            // origin, so the origin is added on read; for example snap X 1000 with
            // LibraryBoardOrigin 500 is shown as 1500.
            return IsInPcbLibrary && !ParentObject.GetState_InBoard()
                ? ((RT_PCB.IPCB_Text3)ParentObject).GetState_SnapPointX() + LibraryBoardOrigin
                : ((RT_PCB.IPCB_Text3)ParentObject).GetState_SnapPointX();
        }

        /// <summary>
        /// Same origin rule as GetLocationX, applied to the Y snap point.
        /// </summary>
        protected override int GetLocationY()
        {
            return IsInPcbLibrary && !ParentObject.GetState_InBoard()
                ? ((RT_PCB.IPCB_Text3)ParentObject).GetState_SnapPointY() + LibraryBoardOrigin
                : ((RT_PCB.IPCB_Text3)ParentObject).GetState_SnapPointY();
        }

        /// <summary>
        /// Inverse of GetLocationX: a library value of 1500 with origin 500 is stored as snap X
        /// 1000, so reading the property back returns the value written.
        /// </summary>
        protected override void SetLocationX(int newValue)
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                ((RT_PCB.IPCB_Text3)ParentObject).SetState_SnapPointX(newValue - LibraryBoardOrigin);
            }
            else
            {
                ((RT_PCB.IPCB_Text3)ParentObject).SetState_SnapPointX(newValue);
            }

            // A designator or comment moved by hand switches the component's autoposition for that
            // label to manual, so the component does not snap it back to its automatic place.
            if (IsParameter)
            {
                ResetParameterAutopositionToManual();
            }
        }

        /// <summary>
        /// Inverse of GetLocationY, with the same library origin subtraction and the same manual
        /// autoposition reset for parameters.
        /// </summary>
        protected override void SetLocationY(int newValue)
        {
            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                ((RT_PCB.IPCB_Text3)ParentObject).SetState_SnapPointY(newValue - LibraryBoardOrigin);
            }
            else
            {
                ((RT_PCB.IPCB_Text3)ParentObject).SetState_SnapPointY(newValue);
            }

            if (IsParameter)
            {
                ResetParameterAutopositionToManual();
            }
        }

        /// <summary>
        /// Font name wrapped in a FontNameWrapper for font pickers; BarCodeFontNameStr exposes the
        /// same state as a plain string.
        /// </summary>
        public FontNameWrapper BarCodeFontName
        {
            get => GetBarCodeFontName();
            set => SetBarCodeFontName(value);
        }

        /// <summary>
        /// String form of the barcode font name; writing it raises a change for this string
        /// property only, not for BarCodeFontName.
        /// </summary>
        public string BarCodeFontNameStr
        {
            get => ParentObject.GetState_BarCodeFontName();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_BarCodeFontName(val), value);
                OnPropertyChanged(nameof(BarCodeFontNameStr));
            }
        }

        /// <summary>
        /// Builds a new wrapper on each read, so two reads return distinct wrapper objects around
        /// the same name.
        /// </summary>
        private FontNameWrapper GetBarCodeFontName()
        {
            return new FontNameWrapper(ParentObject.GetState_BarCodeFontName());
        }

        /// <summary>
        /// Takes the raw value out of the wrapper and casts it to string inside the domain setter;
        /// a wrapper holding a non-string would fail that cast.
        /// </summary>
        private void SetBarCodeFontName(FontNameWrapper newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeFontName((string)val),
                newValue.WrappedObject);
            OnPropertyChanged(BarCodeFontNamePropertyName);
        }

        /// <summary>
        /// Font used when the text is TrueType; the stroke font is chosen through StrokeFontStyle
        /// instead.
        /// </summary>
        public FontNameWrapper FontName
        {
            get => GetFontName();
            set => SetFontName(value);
        }

        /// <summary>
        /// True only for TTF_TEXT; any other text kind counts as not TrueType.
        /// </summary>
        public bool IsTrueTypeFont => TextKind == RT_PCB.TTextKind.TTF_TEXT;

        public string FontNameStr
        {
            get => ParentObject.GetState_FontName();
            set
            {
                CallDomainSetter(val => ParentObject.SetState_FontName(val), value);
                OnPropertyChanged(FontNamePropertyName);
            }
        }

        /// <summary>
        /// Same wrapping pattern as GetBarCodeFontName, applied to the main font name.
        /// </summary>
        private FontNameWrapper GetFontName()
        {
            return new FontNameWrapper(ParentObject.GetState_FontName());
        }

        private void SetFontName(FontNameWrapper newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_FontName((string)val), newValue.WrappedObject);
            OnPropertyChanged(FontNamePropertyName);
        }

        /// <summary>
        /// Stroke font choice, stored on the primitive as an integer font id.
        /// </summary>
        public StrokeFontStyle StrokeFontStyle
        {
            get => GetStrokeFontStyle();
            set => SetStrokeFontStyle(value);
        }

        /// <summary>
        /// The font id is cast straight to the enum, so an id without a matching member still comes
        /// back as an unnamed enum value.
        /// </summary>
        private StrokeFontStyle GetStrokeFontStyle() { return (StrokeFontStyle)ParentObject.GetState_FontID(); }
        private void SetStrokeFontStyle(StrokeFontStyle newValue)
        {
            // The value is passed to CallDomainSetter as a byte and widened to int inside the
            // lambda before it reaches SetState_FontID.
            CallDomainSetter(val => ParentObject.SetState_FontID((int)val), (byte)newValue);
            OnPropertyChanged(nameof(StrokeFontStyle));
        }

        /// <summary>
        /// Justification used to position multiline text in normal editing; see
        /// MultilineTextAutoPositionInPlacingMode for the placing variant.
        /// </summary>
        public TextJustification MultilineTextAutoPosition
        {
            get => GetMultilineTextAutoPosition();
            set => SetMultilineTextAutoPosition(value);
        }

        private TextJustification GetMultilineTextAutoPosition()
        {
            // Converts the primitive's justification enum to the panel's TextJustification through
            // TextJustificationHelper; the setter converts back the same way.
            return TextJustificationHelper.FromPcbTextJustification(ParentObject
                .GetState_MultilineTextAutoPosition());
        }

        /// <summary>
        /// Order matters: advance snapping is switched on before the justification is written, and
        /// outside placing mode the justification center is pushed afterwards so the new position
        /// is applied around it.
        /// </summary>
        private void SetMultilineTextAutoPosition(TextJustification newValue)
        {
            CallDomainSetter(
                val =>
                {
                    var pcbText = ParentObject as RT_PCB.IPCB_Text3;
                    // Snapping is only turned on, never off, here; a text that already snaps is
                    // left unchanged.
                    if (!AdvanceSnapping && pcbText != null)
                    {
                        pcbText.SetState_AdvanceSnapping(true);
                    }

                    ParentObject.SetState_MultilineTextAutoPosition(val);

                    if (DisplayMode != PropertiesPanelDisplayMode.PlacingMode && pcbText != null)
                    {
                        pcbText.PushJustificationCenter(true);
                    }
                },
                TextJustificationHelper.ToPcbTextJustification(newValue));

            OnPropertyChanged(MultilineTextAutoPositionPropertyName);
        }

        /// <summary>
        /// Variant used while a text is being placed; it reads the same primitive state as
        /// MultilineTextAutoPosition.
        /// </summary>
        public TextJustification MultilineTextAutoPositionInPlacingMode
        {
            get => GetMultilineTextAutoPositionInPlacingMode();
            set => SetMultilineTextAutoPositionInPlacingMode(value);
        }

        private TextJustification GetMultilineTextAutoPositionInPlacingMode()
        {
            return TextJustificationHelper.FromPcbTextJustification(ParentObject
                .GetState_MultilineTextAutoPosition());
        }

        /// <summary>
        /// In placing mode the center is pushed before the justification changes and
        /// RepositionAfterPush runs afterwards, so the text is moved at once instead of waiting for
        /// a later push.
        /// </summary>
        private void SetMultilineTextAutoPositionInPlacingMode(TextJustification newValue)
        {
            CallDomainSetter(
                val =>
                {
                    var pcbText = ParentObject as RT_PCB.IPCB_Text3;
                    // Both snapping and the push happen only when snapping was off;
                    // RepositionAfterPush runs in every case.
                    if (!AdvanceSnapping)
                    {
                        pcbText?.SetState_AdvanceSnapping(true);
                        pcbText?.PushJustificationCenter(true);
                    }

                    ParentObject.SetState_MultilineTextAutoPosition(val);

                    pcbText?.RepositionAfterPush();
                },
                TextJustificationHelper.ToPcbTextJustification(newValue));

            OnPropertyChanged(MultilineTextAutoPositionPropertyName);
        }

        /// <summary>
        /// Raw text of the label; writing text that holds a line break also turns multiline on.
        /// </summary>
        public string Text
        {
            get => GetText();
            set => SetText(value);
        }

        /// <summary>
        /// Special string conversion is disabled around the read so the panel shows the text as
        /// typed rather than its converted value.
        /// </summary>
        private string GetText()
        {
            try
            {
                ParentObject.SetState_DisableSpecialStringConversion(true);
                return ParentObject.GetState_Text();
            }
            finally
            {
                // Runs even when GetState_Text throws, leaving conversion enabled; it always sets
                // false rather than the state found on entry.
                ParentObject.SetState_DisableSpecialStringConversion(false);
            }
        }

        /// <summary>
        /// Writes go through InvokeDomainMethod, so for a designator or comment the component is
        /// wrapped in begin and end modify.
        /// </summary>
        private void SetText(string newValue)
        {
            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_Text(newValue);

                // Only Environment.NewLine is tested, so text broken by another line ending does
                // not switch multiline on here; multiline is never turned off by this setter.
                if (newValue.Contains(Environment.NewLine) && !ParentObject.GetState_Multiline())
                {
                    ParentObject.SetState_Multiline(true);
                }
            });
            OnPropertyChanged(nameof(Text));
        }

        /// <summary>
        /// Width of the multiline text box; writing it also makes the text multiline.
        /// </summary>
        public int MultilineTextWidth
        {
            get => GetMultilineTextWidth();
            set => SetMultilineTextWidth(value);
        }

        public int MultilineTextHeight
        {
            get => GetMultilineTextHeight();
            set => SetMultilineTextHeight(value);
        }

        /// <summary>
        /// Reads the stored width whether or not the text is currently multiline.
        /// </summary>
        private int GetMultilineTextWidth()
        {
            return ParentObject.GetState_MultilineTextWidth();
        }

        /// <summary>
        /// A width only has effect on multiline text, so setting one switches multiline on inside
        /// the same domain call.
        /// </summary>
        private void SetMultilineTextWidth(int newValue)
        {
            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_MultilineTextWidth(newValue);

                if (!ParentObject.GetState_Multiline())
                {
                    ParentObject.SetState_Multiline(true);
                }
            });
            OnPropertyChanged(nameof(MultilineTextWidth));
        }

        /// <summary>
        /// Reads the stored height whether or not the text is currently multiline.
        /// </summary>
        private int GetMultilineTextHeight()
        {
            return ParentObject.GetState_MultilineTextHeight();
        }

        /// <summary>
        /// Same rule as SetMultilineTextWidth: writing a height turns multiline on if it was off.
        /// </summary>
        private void SetMultilineTextHeight(int newValue)
        {
            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_MultilineTextHeight(newValue);

                if (!ParentObject.GetState_Multiline())
                {
                    ParentObject.SetState_Multiline(true);
                }
            });
            OnPropertyChanged(nameof(MultilineTextHeight));
        }

        /// <summary>
        /// Lazily filled list of special strings for the board; see specialStrins for how long it
        /// is kept.
        /// </summary>
        public IEnumerable<string> SpecialStrins => specialStrins ?? (specialStrins = GetSpecialStrins());

        /// <summary>
        /// Delegates to PcbHelper with the current Board; called at most once per data object
        /// through SpecialStrins.
        /// </summary>
        private IEnumerable<string> GetSpecialStrins()
        {
            return PcbHelper.GetSpecialStrings(Board);
        }

        /// <summary>
        /// A parameter is a component's designator or comment; these labels get component-level
        /// transactions and autoposition handling.
        /// </summary>
        public bool IsParameter => IsDesignator || IsComment;

        /// <summary>
        /// With no parent text both checks return false, so such an object is treated as plain
        /// text.
        /// </summary>
        public bool IsDesignator => ParentObject?.IsDesignator() ?? false;

        public bool IsComment => ParentObject?.IsComment() ?? false;

        public TextJustification ParameterAutoPosition
        {
            get => GetParameterAutoPosition();
            set => SetParameterAutoPosition(value);
        }

        /// <summary>
        /// Returns None for plain text or for a label without a component. Otherwise it reads
        /// the designator's or comment's autoposition from the component.
        /// </summary>
        private TextJustification GetParameterAutoPosition()
        {
            // A label whose component reference is null yields None, the same as plain text.
            var component = ParentObject?.GetState_Component();

            return component != null && IsParameter
                ? TextJustificationHelper.FromPcbTextJustification(IsDesignator
                    ? component.GetState_NameAutoPos()
                    : component.GetState_CommentAutoPos())
                : TextJustification.None;
        }

        /// <summary>
        /// For plain text or a label without a component the lambda does nothing, yet the change
        /// notification below is still raised.
        /// </summary>
        private void SetParameterAutoPosition(TextJustification newValue)
        {
            CallDomainSetter(
                val =>
                {
                    var component = ParentObject?.GetState_Component();

                    if (component != null && IsParameter)
                    {
                        if (IsDesignator)
                        {
                            component.SetState_NameAutoPos(val);
                        }
                        else
                        {
                            component.SetState_CommentAutoPos(val);
                        }

                        // After storing the new autoposition, the component applies it so the
                        // label moves to its new automatic place.
                        component.ChangeAutopositionNameComment();
                    }
                },
                TextJustificationHelper.ToPcbTextJustification(newValue));

            OnPropertyChanged(nameof(ParameterAutoPosition));
        }

        /// <summary>
        /// Fixed label for the owner of a designator or comment, the same for every text.
        /// </summary>
        public string ParentName => "Component";

        /// <summary>
        /// Visibility of a designator or comment, kept on the component; plain text always reports
        /// true.
        /// </summary>
        public bool ShowText
        {
            get
            {
                var component = ParentObject?.GetState_Component();

                if (component != null && IsParameter)
                {
                    if (IsDesignator)
                    {
                        return component.GetState_NameOn();
                    }

                    // Unreachable for a designator because of the return above; reached only for
                    // comments.
                    if (IsComment)
                    {
                        return component.GetState_CommentOn();
                    }
                }

                return true;
            }
            // For plain text or a label without a component the setter does nothing and raises no
            // change.
            set
            {
                var component = ParentObject?.GetState_Component();

                if (component != null && IsParameter)
                {
                    if (IsDesignator)
                    {
                        CallDomainSetter(val => component.SetState_NameOn(val), value);
                    }

                    if (IsComment)
                    {
                        CallDomainSetter(val => component.SetState_CommentOn(val), value);
                    }

                    OnPropertyChanged(nameof(ShowText));
                }
            }
        }

        /// <summary>
        /// Wraps domain calls on parameters so the component and its paired label are modified
        /// together; plain text goes straight to the base behaviour.
        /// </summary>
        public override void InvokeDomainMethod(Action method)
        {
            // In placing mode the action runs directly, with no base wrapping and no begin or end
            // modify on the component.
            if (DisplayMode == PropertiesPanelDisplayMode.PlacingMode)
            {
                method();
                return;
            }

            if (IsParameter)
            {
                BeginModifyParameter();
            }

            // The finally block ends the component modify even if the action or the base call
            // throws, so a begin is never left open.
            try
            {
                base.InvokeDomainMethod(method);
            }
            finally
            {
                if (IsParameter)
                {
                    EndModifyParameter();
                }
            }
        }

        /// <summary>
        /// Opens modify on the component first and then on the paired label; EndModifyParameter
        /// closes them in reverse order.
        /// </summary>
        private void BeginModifyParameter()
        {
            var component = ParentObject?.GetState_Component();

            if (component != null)
            {
                component.BeginModify();
                GetPairedParameter()?.BeginModify();
            }
        }

        /// <summary>
        /// For parameters the modify scope is the component and paired label, not the text itself,
        /// so the base call is skipped.
        /// </summary>
        public override void BeginModify()
        {
            if (IsParameter)
            {
                BeginModifyParameter();
                return;
            }

            base.BeginModify();
        }

        /// <summary>
        /// Counterpart of BeginModify; parameters close the component scope instead of calling the
        /// base.
        /// </summary>
        public override void EndModify()
        {
            if (IsParameter)
            {
                EndModifyParameter();
                return;
            }

            base.EndModify();
        }

        /// <summary>
        /// Cancels the component and paired label modify for parameters, then redraws the component
        /// unless this object edits primitive defaults.
        /// </summary>
        public override void CancelModify()
        {
            if (IsParameter)
            {
                var component = ParentObject?.GetState_Component();

                if (component != null)
                {
                    component.CancelModify();
                    GetPairedParameter()?.CancelModify();

                    if (!IsPrimitiveDefaults)
                    {
                        Board?.ViewManager_GraphicallyInvalidatePrimitive(component);
                    }
                }
                else if (!IsPrimitiveDefaults && ParentObject != null)
                {
                    Board?.ViewManager_GraphicallyInvalidatePrimitive(ParentObject);
                }
            }
            else
            {
                base.CancelModify();
            }
        }

        /// <summary>
        /// Redraws the component, reapplies both stored autopositions so the name and comment
        /// settle at their places, then ends modify on the paired label and the component.
        /// </summary>
        private void EndModifyParameter()
        {
            var component = ParentObject?.GetState_Component();
            if (component != null)
            {
                if (!IsPrimitiveDefaults)
                {
                    Board?.ViewManager_GraphicallyInvalidatePrimitive(component);
                }

                // Both labels are re-run because changing one label can shift where the other
                // one's automatic position falls.
                component.ChangeNameAutoposition(component.GetState_NameAutoPos());
                component.ChangeCommentAutoposition(component.GetState_CommentAutoPos());

                GetPairedParameter()?.EndModify();
                component.EndModify();
            }
            else if (!IsPrimitiveDefaults && ParentObject != null)
            {
                Board?.ViewManager_GraphicallyInvalidatePrimitive(ParentObject);
            }
        }

        /// <summary>
        /// Designator pairs with the component's comment and comment with its name; plain text and
        /// labels without a component give null.
        /// </summary>
        private RT_PCB.IPCB_Text GetPairedParameter()
        {
            var component = ParentObject?.GetState_Component();

            return IsDesignator
                ? component?.GetState_Comment()
                : IsComment
                    ? component?.GetState_Name()
                    : null;
        }

        /// <summary>
        /// Applies Cp_Manual only to the autoposition of whichever label this is; the other label's
        /// autoposition is left as it was.
        /// </summary>
        private void ResetParameterAutopositionToManual()
        {
            var component = ParentObject?.GetState_Component();

            if (component != null)
            {
                if (IsDesignator)
                {
                    component.ChangeNameAutoposition(RT_PCB.TTextAutoposition.Cp_Manual);
                }

                if (IsComment)
                {
                    component.ChangeCommentAutoposition(RT_PCB.TTextAutoposition.Cp_Manual);
                }
            }
        }

        /// <summary>
        /// Whether the text snaps to its justification point; the getter casts directly, so the
        /// parent must be an IPCB_Text3.
        /// </summary>
        public bool AdvanceSnapping
        {
            get
            {
                return ((RT_PCB.IPCB_Text3)ParentObject).GetState_AdvanceSnapping();
            }
            set
            {
                // Calls the base InvokeDomainMethod, skipping this class's parameter wrapping and
                // placing mode shortcut.
                base.InvokeDomainMethod(() =>
                {
                    ((RT_PCB.IPCB_Text3)ParentObject).SetState_AdvanceSnapping(value);

                    // Turning snapping off repositions the text after any pushed justification
                    // center; turning it on moves nothing.
                    if (!value)
                    {
                        (ParentObject as RT_PCB.IPCB_Text3)?.RepositionAfterPush();
                    }
                });
                OnPropertyChanged(nameof(AdvanceSnapping));
            }
        }

        /// <summary>
        /// Passthrough for callers; a parent that is not an IPCB_Text3 makes it do nothing.
        /// </summary>
        public void PushJustificationCenter(bool pushState)
        {
            (ParentObject as RT_PCB.IPCB_Text3)?.PushJustificationCenter(pushState);
        }

        /// <summary>
        /// Passthrough; does nothing when the parent is not an IPCB_Text3.
        /// </summary>
        public void RepositionAfterPush()
        {
            (ParentObject as RT_PCB.IPCB_Text3)?.RepositionAfterPush();
        }

        /// <summary>
        /// Sends the text to the board's live change interface for redraw while it is being dragged
        /// or placed; boards without that interface do nothing.
        /// </summary>
        public void DynamicDrawUpdate()
        {
            var view = ((RT_PCB.IPCB_Primitive)ParentObject).GetState_Board() as PCBInterfaces.IPCB_Board2;
            view?.GetState_GraphicalView();
            var board = ((RT_PCB.IPCB_Primitive)ParentObject).GetState_Board() as RT_PCB.IPCB_LivePrimitiveChanges;
            board?.UpdateDynamicDrawPrimitive(ParentObject, false);
        }

        /// <summary>
        /// Mirror flag of the text; the justification center is pushed before the flag changes.
        /// </summary>
        public bool Mirror
        {
            get
            {
                return ((RT_PCB.IPCB_Text)ParentObject).GetState_Mirror();
            }
            set
            {
                CallDomainSetter(val =>
                {
                    var pcbText = ParentObject as RT_PCB.IPCB_Text3;
                    pcbText?.PushJustificationCenter(true);
                    ((RT_PCB.IPCB_Text)ParentObject).SetState_Mirror(value);
                }, value);
            }
        }
        /// <summary>
        /// Rotation in the units of the primitive's rotation state; like Mirror it pushes the
        /// justification center before writing.
        /// </summary>
        public double Rotation
        {
            get
            {
                return ((RT_PCB.IPCB_Text)ParentObject).GetState_Rotation();
            }
            set
            {
                CallDomainSetter(val =>
                {
                    var pcbText = ParentObject as RT_PCB.IPCB_Text3;
                    pcbText?.PushJustificationCenter(true);
                    ((RT_PCB.IPCB_Text)ParentObject).SetState_Rotation(value);
                }, value);
            }
        }

        /// <summary>
        /// Designator is checked before comment, so a text reporting both gets the designator id.
        /// </summary>
        public override Guid ObjectTypeId
        {
            get
            {
                if (IsDesignator)
                {
                    return PcbDesignatorObjectTypeId;
                }

                return IsComment ? PcbCommentObjectTypeId : base.ObjectTypeId;
            }
        }

        /// <summary>
        /// The properties from here on each map one panel property to one get and set state pair on
        /// the primitive.
        /// </summary>
        public int Width
        {
            get => GetWidth();
            set => SetWidth(value);
        }

        public int TextHeight
        {
            get => GetTextHeight();
            set => SetTextHeight(value);
        }

        public RT_PCB.TTextKind TextKind
        {
            get => GetTextKind();
            set => SetTextKind(value);
        }

        public bool IsMultiline
        {
            get => GetIsMultiline();
            set => SetIsMultiline(value);
        }

        public bool Bold
        {
            get => GetBold();
            set => SetBold(value);
        }

        public bool Italic
        {
            get => GetItalic();
            set => SetItalic(value);
        }

        public bool Inverted
        {
            get => GetInverted();
            set => SetInverted(value);
        }

        public int TTFOffsetFromInvertedRect
        {
            get => GetTTFOffsetFromInvertedRect();
            set => SetTTFOffsetFromInvertedRect(value);
        }

        public int TTFTextWidth
        {
            get => GetTTFTextWidth();
            set => SetTTFTextWidth(value);
        }

        public int TTFTextHeight
        {
            get => GetTTFTextHeight();
            set => SetTTFTextHeight(value);
        }

        public int InvertedTTTextBorder
        {
            get => GetInvertedTTTextBorder();
            set => SetInvertedTTTextBorder(value);
        }

        public RT_PCB.TTextBorderSpaceType BorderSpaceType
        {
            get => GetBorderSpaceType();
            set => SetBorderSpaceType(value);
        }

        public RT_PCB.TBarcodeKind BarCodeKind
        {
            get => GetBarCodeKind();
            set => SetBarCodeKind(value);
        }

        public RT_PCB.TBarcodeRenderMode BarCodeRenderMode
        {
            get => GetBarCodeRenderMode();
            set => SetBarCodeRenderMode(value);
        }

        public int BarCodeXMargin
        {
            get => GetBarCodeXMargin();
            set => SetBarCodeXMargin(value);
        }
        public int BarCodeYMargin
        {
            get => GetBarCodeYMargin();
            set => SetBarCodeYMargin(value);
        }
        public int BarCodeFullWidth
        {
            get => GetBarCodeFullWidth();
            set => SetBarCodeFullWidth(value);
        }
        public int BarCodeFullHeight
        {
            get => GetBarCodeFullHeight();
            set => SetBarCodeFullHeight(value);
        }
        public bool BarCodeShowText
        {
            get => GetBarCodeShowText();
            set => SetBarCodeShowText(value);
        }
        public int BarCodeMinWidth
        {
            get => GetBarCodeMinWidth();
            set => SetBarCodeMinWidth(value);
        }
        public bool BarCodeInverted
        {
            get => GetBarCodeInverted();
            set => SetBarCodeInverted(value);
        }
        public int BarCodeMinPixelSize
        {
            get => GetBarCodeMinPixelSize();
            set => SetBarCodeMinPixelSize(value);
        }

        /// <summary>
        /// Reads the stored stroke width directly from the primitive.
        /// </summary>
        private int GetWidth() => ParentObject.GetState_Width()
            ;
        private void SetWidth(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Width(val), newValue);
            OnPropertyChanged(nameof(Width));
        }
        /// <summary>
        /// TextHeight maps to the primitive's Size state.
        /// </summary>
        private int GetTextHeight() => ParentObject.GetState_Size()
            ;
        private void SetTextHeight(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Size(val), newValue);
            OnPropertyChanged(nameof(TextHeight));
        }
        /// <summary>
        /// The text kind here also decides IsTrueTypeFont.
        /// </summary>
        private RT_PCB.TTextKind GetTextKind() => ParentObject.GetState_TextKind()
            ;
        private void SetTextKind(RT_PCB.TTextKind newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_TextKind(val), newValue);
            OnPropertyChanged(nameof(TextKind));
        }
        private bool GetIsMultiline() => ParentObject.GetState_Multiline()
            ;
        /// <summary>
        /// Setting false turns multiline off directly; Text, MultilineTextWidth and
        /// MultilineTextHeight can turn it back on.
        /// </summary>
        private void SetIsMultiline(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Multiline(val), newValue);
            OnPropertyChanged(nameof(IsMultiline));
        }
        private bool GetBold() => ParentObject.GetState_Bold()
            ;
        private void SetBold(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Bold(val), newValue);
            OnPropertyChanged(nameof(Bold));
        }
        private bool GetItalic() => ParentObject.GetState_Italic()
            ;
        private void SetItalic(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Italic(val), newValue);
            OnPropertyChanged(nameof(Italic));
        }
        private bool GetInverted() => ParentObject.GetState_Inverted()
            ;
        private void SetInverted(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_Inverted(val), newValue);
            OnPropertyChanged(nameof(Inverted));
        }
        /// <summary>
        /// TrueType inverted-text settings, stored on the primitive whatever the current text kind.
        /// </summary>
        private int GetTTFOffsetFromInvertedRect() => ParentObject.GetState_TTFOffsetFromInvertedRect()
            ;
        private void SetTTFOffsetFromInvertedRect(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_TTFOffsetFromInvertedRect(val), newValue);
            OnPropertyChanged(nameof(TTFOffsetFromInvertedRect));
        }
        private int GetTTFTextWidth() => ParentObject.GetState_TTFTextWidth()
            ;
        private void SetTTFTextWidth(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_TTFTextWidth(val), newValue);
            OnPropertyChanged(nameof(TTFTextWidth));
        }
        private int GetTTFTextHeight() => ParentObject.GetState_TTFTextHeight()
            ;
        private void SetTTFTextHeight(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_TTFTextHeight(val), newValue);
            OnPropertyChanged(nameof(TTFTextHeight));
        }
        private int GetInvertedTTTextBorder() => ParentObject.GetState_InvertedTTTextBorder()
            ;
        private void SetInvertedTTTextBorder(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_InvertedTTTextBorder(val), newValue);
            OnPropertyChanged(nameof(InvertedTTTextBorder));
        }
        /// <summary>
        /// Border spacing kind for inverted text, passed through unchanged.
        /// </summary>
        private RT_PCB.TTextBorderSpaceType GetBorderSpaceType() => ParentObject.GetState_BorderSpaceType()
            ;
        private void SetBorderSpaceType(RT_PCB.TTextBorderSpaceType newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BorderSpaceType(val), newValue);
            OnPropertyChanged(nameof(BorderSpaceType));
        }
        /// <summary>
        /// Barcode settings from here on are stored on the primitive whatever the current text
        /// kind.
        /// </summary>
        private RT_PCB.TBarcodeKind GetBarCodeKind() => ParentObject.GetState_BarCodeKind()
            ;
        private void SetBarCodeKind(RT_PCB.TBarcodeKind newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeKind(val), newValue);
            OnPropertyChanged(nameof(BarCodeKind));
        }
        private RT_PCB.TBarcodeRenderMode GetBarCodeRenderMode() => ParentObject.GetState_BarCodeRenderMode()
            ;
        private void SetBarCodeRenderMode(RT_PCB.TBarcodeRenderMode newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeRenderMode(val), newValue);
            OnPropertyChanged(nameof(BarCodeRenderMode));
        }
        /// <summary>
        /// Barcode margins and sizes are passed as raw integers with no range check here.
        /// </summary>
        private int GetBarCodeXMargin() => ParentObject.GetState_BarCodeXMargin()
            ;
        private void SetBarCodeXMargin(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeXMargin(val), newValue);
            OnPropertyChanged(nameof(BarCodeXMargin));
        }
        private int GetBarCodeYMargin() => ParentObject.GetState_BarCodeYMargin()
            ;
        private void SetBarCodeYMargin(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeYMargin(val), newValue);
            OnPropertyChanged(nameof(BarCodeYMargin));
        }
        private int GetBarCodeFullWidth() => ParentObject.GetState_BarCodeFullWidth()
            ;
        private void SetBarCodeFullWidth(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeFullWidth(val), newValue);
            OnPropertyChanged(nameof(BarCodeFullWidth));
        }
        private int GetBarCodeFullHeight() => ParentObject.GetState_BarCodeFullHeight()
            ;
        private void SetBarCodeFullHeight(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeFullHeight(val), newValue);
            OnPropertyChanged(nameof(BarCodeFullHeight));
        }
        /// <summary>
        /// Whether the barcode shows its text, passed through unchanged.
        /// </summary>
        private bool GetBarCodeShowText() => ParentObject.GetState_BarCodeShowText()
            ;
        private void SetBarCodeShowText(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeShowText(val), newValue);
            OnPropertyChanged(nameof(BarCodeShowText));
        }
        private int GetBarCodeMinWidth() => ParentObject.GetState_BarCodeMinWidth()
            ;
        private void SetBarCodeMinWidth(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeMinWidth(val), newValue);
            OnPropertyChanged(nameof(BarCodeMinWidth));
        }
        /// <summary>
        /// Barcode inversion is its own flag, separate from Inverted.
        /// </summary>
        private bool GetBarCodeInverted() => ParentObject.GetState_BarCodeInverted()
            ;
        private void SetBarCodeInverted(bool newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeInverted(val), newValue);
            OnPropertyChanged(nameof(BarCodeInverted));
        }
        private int GetBarCodeMinPixelSize() => ParentObject.GetState_BarCodeMinPixelSize()
            ;
        /// <summary>
        /// Last setter in the pattern: domain write, then a change notice under the property's own
        /// name.
        /// </summary>
        private void SetBarCodeMinPixelSize(int newValue)
        {
            CallDomainSetter(val => ParentObject.SetState_BarCodeMinPixelSize(val), newValue);
            OnPropertyChanged(nameof(BarCodeMinPixelSize));
        }
    }
}
